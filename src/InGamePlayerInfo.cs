/*
 * Shows one player's name, coins, lives, rank icon and avatar during a match. Assigning
 * CurrentPlayerData fills every field. UpdateCoinAndLive writes new values into that stored data
 * and into the labels, so the data must be assigned first.
 */
using UnityEngine;
using DG.Tweening;
using TowerDefense.Data;
using TowerDefence.Network;

public class InGamePlayerInfo : MonoBehaviour {
	public UISprite rankIcon;
	public UILabel LiveLbl;
	public UILabel CoinLbl;
	public UILabel TroopLbl;
	public UILabel Username;
	public UITexture Avatar;
	PlayerData _playerData;

	public PlayerData CurrentPlayerData
	{
		get
		{ 
			return _playerData;
		}
		set
		{ 
			_playerData = value;
			Username.text = Utils.CropString(_playerData.username, 15);
			UpdateCoinAndLive(_playerData.Coin, _playerData.HP);
			// Rank is zero-based here: rank 0 selects sprite rank_1.
			rankIcon.spriteName = "rank_" + (_playerData.rank+1);
			// For the local player with a cached avatar texture, that texture is used. Otherwise
			// the avatar is fetched by fbId, and it is left unchanged if fbId is empty.
			if(_playerData.PlayerId == NetworkConnector.Instance.SfsServices.MySelf.PlayerId
				&& ShareData.myAvatarTexture != null && Avatar != ShareData.myAvatarTexture)
				Avatar.mainTexture = ShareData.myAvatarTexture;
			else
				GetSocialAvatar();
		}
	}

	public void UpdateCoinAndLive(int coins, int lives)
	{
		_playerData.Coin = coins;
		_playerData.HP = lives;
		LiveLbl.text = lives.ToString();
		CoinLbl.text = coins.ToString();
	}

	void GetSocialAvatar()
	{
		if (!string.IsNullOrEmpty (_playerData.fbId)) {
			FBGraph.GetPlayerAvatar(_playerData.fbId, (Texture avatarTexture) => {
				Avatar.mainTexture = avatarTexture;
			});
		}

	}
		
}
