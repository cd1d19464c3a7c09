/*
 * Runs the in-match settings dialog. It routes each listed button to an action by its GameObject
 * name, and binds the music and sound toggles to the shared GameSetting mute flags, where a
 * checked toggle means muted.
 */
using UnityEngine;

public class SettingDialog : BaseDialog
{
	public UIButton[] buttons;
	public UIToggle vibrationToggle;
	public UIToggle soundToggle;
	public UIToggle musicToggle;

	private void Start()
	{
		foreach (UIButton temp in buttons)
		{
			// Copy the loop variable so each click closure keeps its own button rather than one
			// shared variable.
			var tempButton = temp;
			EventDelegate.Add(tempButton.onClick, () =>
			{
				OnClickButton(tempButton.name);
			});
		}

		EventDelegate.Add(musicToggle.onChange, () => GameSetting.Instance.IsMusicMute = musicToggle.value);
		EventDelegate.Add(soundToggle.onChange, () => GameSetting.Instance.IsSfxMute = soundToggle.value);

		musicToggle.value = GameSetting.Instance.IsMusicMute;
		soundToggle.value = GameSetting.Instance.IsSfxMute;
	}

	private void OnClickButton(string buttonName)
	{
		// Buttons are matched by GameObject name, so renaming one in the scene silently disables
		// its action.
		switch (buttonName)
		{
			case "SurrenderBtn":
				CampaignScene.Instance.gameAdapter.Surrender();
				Close();
				break;
			case "ResumeBtn":
				Close();
				break;
		}
	}
}
