/*
 * Opens dialog prefabs by type as children of this object and tracks the open ones in a list kept
 * in opening order. Each newly opened dialog has its panel depth raised so it draws above the
 * rest. Awake must run before any other call, because it sets the static Instance and creates the
 * list. Closing a dialog removes it from the list and destroys its object.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class DialogManager : MonoBehaviour
{
    public static DialogManager Instance;

    public enum DialogType
    {
        SHOP_DIALOG,
        SHOP_GEM_DIALOG,
        SHOP_HERO_DIALOG,
        SHOP_SOLDIER_DIALOG,
        SHOP_FREE_GEM_DIALOG,
        SELECT_HERO_DIALOG,
        SHOP_ITEM_DEFEND,
        SUMMON_HERO_DIALOG,
        UPGRADE_TOWER_DIALOG,
        SETTING_DIALOG,
        ENDGAME_DIALOG,        
        FRIENDS_DIALOG,
        SETTING_GUEST_DIALOG,
        SIMPLE_DIALOG,
        PROFILE_DIALOG,
        INPUT_DIALOG
    }

    /// <summary>
    /// Maps each type to the asset name looked up in the DONT_DESTROY bundle. A type with no entry
    /// here makes ShowDialog throw KeyNotFoundException.
    /// </summary>
    static Dictionary<DialogType, string> DialogPrefabPath = new Dictionary<DialogType, string>()
    {
        {DialogType.SHOP_DIALOG, "ShopDialog"},
        {DialogType.SHOP_GEM_DIALOG, "ShopGemDialog"},
		{DialogType.SHOP_HERO_DIALOG,"ShopHeroDialog"},
		{DialogType.SHOP_SOLDIER_DIALOG,"ShopSoldierDialog"},
		{DialogType.SHOP_FREE_GEM_DIALOG,"ShopFreeGemDialog"},
		{DialogType.SELECT_HERO_DIALOG,"SelectHeroDialog"},
		{DialogType.SHOP_ITEM_DEFEND, "ShopItemDialog"},
		{DialogType.SUMMON_HERO_DIALOG, "SummonHeroDialog"},
		{DialogType.UPGRADE_TOWER_DIALOG, "UpgradeTowerDialog"},
		{DialogType.SETTING_DIALOG, "SettingDialog"},
        {DialogType.ENDGAME_DIALOG, "EndGameDialog"},
        {DialogType.FRIENDS_DIALOG, "FriendListDialog"  },
        {DialogType.SETTING_GUEST_DIALOG, "SettingGlobalDialog"  },
        { DialogType.SIMPLE_DIALOG, "SimpleDialog"  },
        { DialogType.PROFILE_DIALOG, "MyProfileDialog"  },        
        { DialogType.INPUT_DIALOG, "InputDialog"  },
    };

	/// <summary>
	/// Kept in opening order, so the last entry is the newest dialog, even if SendToTop has since
	/// raised another one.
	/// </summary>
	List<BaseDialog> ListCurrentDialogs;

	void Awake ()
	{ 
		Instance = this;
		ListCurrentDialogs = new List<BaseDialog> ();
	}

	IEnumerator Start ()
	{
		yield return new WaitForSeconds (1);
	}

	public BaseDialog ShowDialog (DialogType dialogType)
	{
        GameObject prefab = TWAssetBundleManager.instance.GetAsset<GameObject>(TWAssetBundleManager.DONT_DESTROY, DialogPrefabPath[dialogType]);
		BaseDialog dialog = NGUITools.AddChild (gameObject, prefab, true).GetComponent<BaseDialog> ();
		ListCurrentDialogs.Add (dialog);
		SendToTop (dialog);
		EventManager.Broadcast (EventName.UPDATE_GEM);
		return dialog;
	}

	public void SendToTop (BaseDialog topDialog)
	{
		foreach (BaseDialog dialog in ListCurrentDialogs) {
			// Each dialog at equal or higher depth lifts topDialog to that depth plus 4, and depth
			// only ever grows, so topDialog ends above every other dialog. Example: starting at 0
			// against 10 then 20, it becomes 14, then 24.
			if (dialog != topDialog && dialog.GetComponent<UIPanel> ().depth >= topDialog.GetComponent<UIPanel> ().depth) {
				topDialog.GetComponent<UIPanel> ().depth = dialog.GetComponent<UIPanel> ().depth + 4;	
			}
		}
	}

	public void CloseDialog (BaseDialog closedDialog)
	{
		ListCurrentDialogs.Remove (closedDialog);
		Destroy (closedDialog.gameObject);
	}

	public void CloseAllDialog ()
	{
		if (ListCurrentDialogs == null) {
			return;
		}
		// Runs backwards because CloseDialog removes entries from the list, and a forward index
		// would skip some of them.
		for (int i = ListCurrentDialogs.Count - 1; i >= 0; i--) {
			CloseDialog (ListCurrentDialogs [i]);
		}
	}

	public BaseDialog GetDialog (DialogType dialogType)
	{
		// Returns the earliest-opened dialog of that type, or null if none is open.
		foreach (BaseDialog dialog in ListCurrentDialogs) {
			if (dialog.MyType == dialogType) {
				return dialog;
			}
		}
		return null;
	}

	public BaseDialog GetTopDialog ()
	{
		if (ListCurrentDialogs.Count > 0) {
			return ListCurrentDialogs [ListCurrentDialogs.Count - 1];
		}
		return null;
	}
}
