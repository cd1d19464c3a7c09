using System;
using UnityEngine;

/// <summary>
/// Message box: a title, a text and one button per text given, each running its action. It does
/// not close by itself; an action that should close it calls Close.
/// </summary>
public class SimpleDialog : BaseDialog
{
    public UILabel TitleLbl;
    public UILabel ContentLbl;
    public UIButton[] Buttons;
    /// <summary>The label of each button, by the same index.</summary>
    public UILabel[] ButtonLbls;

    /// <summary>
    /// buttonTexts and actions go together by index; buttons beyond the texts are hidden.
    /// </summary>
    public void SetData(string title, string content, string[] buttonTexts, Action[] actions)
    {
        TitleLbl.text = title;
        ContentLbl.text = content;
        for (int i = 0; i < Buttons.Length; i++)
        {
            Buttons[i].gameObject.SetActive(i < buttonTexts.Length);
            if (i >= buttonTexts.Length)
            {
                continue;
            }
            ButtonLbls[i].text = buttonTexts[i];
            Action action = actions[i];
            EventDelegate.Set(Buttons[i].onClick, () =>
            {
                if (action != null)
                {
                    action();
                }
            });
        }
    }
}
