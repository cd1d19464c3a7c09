/*
 * Shows a titled text prompt. SetData supplies the title, starting text and callbacks and focuses
 * the field; either button runs its callback, OK passing the current text, then closes the dialog.
 */
using System;
using UnityEngine;

public class InputDialog : BaseDialog
{
    public UIButton OkBtn;
    public UIButton CancelBtn;
    public UIInput InputTxt;
    public UILabel TitleLbl;
    private Action<string> okAction;
    private Action cancelAction;
	// Use this for initialization
	void Start ()
	{
	    EventDelegate.Add(OkBtn.onClick, () =>
	    {
	        if (okAction != null)
	        {
	            okAction(InputTxt.value);
	        }
	        Close();
	    });
        EventDelegate.Add(CancelBtn.onClick, () =>
        {
            if (cancelAction != null)
            {
                cancelAction();
            }
            Close();
        });
	}
	
    /// <summary>
    /// The cancel callback is optional; when it is null, Cancel only closes.
    /// </summary>
    public void SetData(string title, string currentValue, Action<string> okAction, Action cancelAction = null)
    {
        TitleLbl.text = title;
        this.okAction = okAction;
        this.cancelAction = cancelAction;
        InputTxt.value = currentValue;
        InputTxt.isSelected = true;
    }
}
