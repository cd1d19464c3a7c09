/*
 * Close fades the required UIPanel's alpha to zero over 0.3 seconds. It then runs the optional
 * OnClose callback and asks DialogManager to close this dialog. Each enable plays a short scale
 * punch on the dialog.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

// A dialog fades and stacks by its panel (see Close and DialogManager.SendToTop).
[RequireComponent(typeof(UIPanel))]
public abstract class BaseDialog : MonoBehaviour
{
    public DialogManager.DialogType MyType;
    public bool IsSingleDialog;

    public System.Action OnClose;

    public virtual void Close()
    {
		DOTween.To (() => GetComponent<UIPanel>().alpha, x => GetComponent<UIPanel>().alpha = x, 0f, 0.3f).OnComplete( () => {
            if (OnClose != null)
            {
                OnClose();
            }
            DialogManager.Instance.CloseDialog(this);
		});
    }

    void OnEnable()
    {
		this.transform.DOPunchScale (Vector3.one * 0.1f, 0.5f, 7, 0.5f);
    }
}
