/*
 * Plays the UI click sound when NGUI sends OnClick to this object.
 */
using UnityEngine;

public class ClickSoundComponent : MonoBehaviour
{
    void OnClick()
    {
        SoundManager.Instance.PlayOneShotSe(SoundConst.UI_BUTTON_CLICK);
    }
	
}
