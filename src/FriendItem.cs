/*
 * Renders one friend-list row from a FriendInfoData and wires its buttons to network calls.
 * SetData must run before any click, because the button handlers read the data captured there. The
 * relationship state decides which of the accept/decline, cancel and online-status controls are
 * shown, and the avatar is filled in later by a callback.
 */
using UnityEngine;
using TowerDefence.Network;

public class FriendItem : MonoBehaviour 
{
	public UITexture			userAvatar;
	public UILabel				userName;
	public UILabel				userLevel;
	public UIToggle				selectToggle;
	public System.Action<Vector3> onClickAction;

	public FriendInfoData 		friendData;
	public UIButton acceptBtn;
	public UIButton declineBtn;
	public UIButton cancelBtn;
	public UIButton onlineStatus;

	public void SetData(FriendInfoData friendData)
	{
		this.friendData = friendData;

		userName.text = friendData.username;
		userLevel.text = "Level " + friendData.level;
		// Accept and decline show only for STATE_WAIT_FOR_ACCEPT, cancel only for
		// STATE_REQUESTING, and the online indicator only for STATE_IN_RELATIONSHIP; any other
		// state hides all four.
		acceptBtn.gameObject.SetActive(friendData.state == FriendInfoData.STATE_WAIT_FOR_ACCEPT);
		declineBtn.gameObject.SetActive(friendData.state == FriendInfoData.STATE_WAIT_FOR_ACCEPT);
		cancelBtn.gameObject.SetActive(friendData.state == FriendInfoData.STATE_REQUESTING);
		selectToggle.gameObject.SetActive(false);
		onlineStatus.gameObject.SetActive(friendData.state == FriendInfoData.STATE_IN_RELATIONSHIP);
		// An offline friend still has the indicator visible, just disabled, so the button's
		// disabled look is what marks them offline.
		onlineStatus.isEnabled = friendData.isOnline;

		// EventDelegate.Set is called on every SetData, so reusing this row replaces the handlers
		// on the same buttons.
		EventDelegate.Set(acceptBtn.onClick, delegate {
			MyNetworkHandler.Instance.FriendAccept(friendData.userId, friendData.username);
		});
		EventDelegate.Set(declineBtn.onClick, delegate {
            // Decline and cancel both call RemoveFriend with the same arguments; the only
            // difference between them is which state shows each button.
            MyNetworkHandler.Instance.RemoveFriend(friendData.userId, friendData.username);
        });
		EventDelegate.Set(cancelBtn.onClick, delegate {
			MyNetworkHandler.Instance.RemoveFriend(friendData.userId, friendData.username);
        });

        // The avatar is assigned inside the callback rather than here, so it appears whenever
        // FBGraph invokes it.
        FBGraph.GetPlayerAvatar(friendData.thirdpartyId, delegate(Texture texture) {
			userAvatar.mainTexture = texture;
		});
	}

	/// <summary>
	/// Passes the row's world position, not its data, to whoever set onClickAction; when
	/// onClickAction is null the click does nothing.
	/// </summary>
	void OnClick()
	{
		if (onClickAction != null) onClickAction(transform.position);
	}
}
