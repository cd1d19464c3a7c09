/*
 * Shows one soldier type with its stats and training controls, and sends train or finish-training
 * requests. SetItemminionInfo stores the MinionInfo and draws it. Update then polls the training
 * state every frame: it shows the train button when idle, the finish button while training, and
 * sends one FinishTrainSoldier request once training is waiting to complete.
 */
using UnityEngine;
using TowerDefense.Data;
using TowerDefence.Network;

public class ShopSoldierItem : MonoBehaviour 
{
	public UILabel      	Name;
	public UILabel    		Level;
	public UISprite     	Icons;
	public UILabel			Desc;
	public UILabel      	CurrentDamgeLbl;
	public UILabel			CurrentArmorLbl;
	public UILabel			CurrentHpLbl;
	public UIProgressBar[] 	StatProgressBar;
	public UILabel			BtnLbl;
	public UIButton[]   	TrainBtns;

	private MinionInfo 		minionInfo;
	/// <summary>
	/// pending marks that an automatic finish request has been sent, and only UpdateUI clears it;
	/// isTraining disables the train button while the soldier is idle.
	/// </summary>
	private bool			pending, isTraining;

	void Awake()
	{
		pending 	= false;
		isTraining 	= false;
	}

	void Start()
	{
		// Index 0 is the train button and index 1 the finish-now button; EnableTrainButton relies
		// on this order.
		EventDelegate.Add(TrainBtns[0].onClick, delegate {	MyNetworkHandler.Instance.TrainSoldier(minionInfo.soldierSpec.soliderSpecId);
		});
		EventDelegate.Add(TrainBtns[1].onClick, delegate {	MyNetworkHandler.Instance.FinishTrainSoldier(minionInfo.soldierSpec.soliderSpecId);
		});
	}

	public void SetItemminionInfo(MinionInfo minionInfo, bool isTraining)
	{
		this.minionInfo = minionInfo;
		this.isTraining = isTraining;
		
		UpdateUI(isTraining);
	}
	
	public void UpdateUI(bool isTraining)
	{
		this.isTraining = isTraining;
		pending			= false;
		
		Icons.spriteName 	    = minionInfo.soldierSpec.icon;
		Icons.MakePixelPerfect();
		Name.text          		= minionInfo.soldierSpec.name;
		Level.text              = "Level " + minionInfo.minionLevel;

		// Stat = level * per-level bonus + base, where the damage bonus is the average of min and
		// max. For example, level 3 with min 4, max 6 and base 10 gives 3 * 5 + 10 = 25.
		CurrentDamgeLbl.text	= (minionInfo.minionLevel * ((minionInfo.statBonus.minDamage + minionInfo.statBonus.maxDamage) / 2) + minionInfo.soldierSpec.dame).ToString();
		// The value is parsed back from the label and divided by the maximum reachable stat:
		// MAX_SOLDIER_LEVEL * MAX_STAT_BONUS plus the base.
		StatProgressBar[0].value = float.Parse(CurrentDamgeLbl.text) / (Const.MAX_SOLDIER_LEVEL * Const.MAX_STAT_BONUS + minionInfo.soldierSpec.dame);
		CurrentArmorLbl.text	= (minionInfo.minionLevel * minionInfo.statBonus.armor + minionInfo.soldierSpec.amor).ToString();
		StatProgressBar[1].value = float.Parse(CurrentArmorLbl.text) / (Const.MAX_SOLDIER_LEVEL * Const.MAX_STAT_BONUS + minionInfo.soldierSpec.amor);
		CurrentHpLbl.text		= (minionInfo.minionLevel * minionInfo.statBonus.hp + minionInfo.soldierSpec.hp).ToString();
		StatProgressBar[2].value = float.Parse(CurrentHpLbl.text) / (Const.MAX_SOLDIER_LEVEL * Const.MAX_STAT_BONUS + minionInfo.soldierSpec.hp);

		// When idle, the train button is shown but disabled if isTraining is set; any other state
		// shows the finish button enabled.
		if (minionInfo.GetTrainingState() == BaseData.TrainingState.IDLE)
			EnableTrainButton(0, !isTraining);
		else EnableTrainButton(1);
	}

	/// <summary>
	/// Only the button at activeBtn is shown, but isEnable is applied to every button, visible or
	/// not.
	/// </summary>
	private void EnableTrainButton(int activeBtn, bool isEnable = true)
	{
		for (int i = 0; i < TrainBtns.Length; i++)
		{
			TrainBtns[i].isEnabled = isEnable;
			TrainBtns[i].gameObject.SetActive(i == activeBtn);
		}
	}
	
	void Update()
	{
		switch (minionInfo.GetTrainingState())
		{
			case BaseData.TrainingState.IDLE:
				EnableTrainButton(0, !isTraining);
				break;
			case BaseData.TrainingState.TRAINING:
				EnableTrainButton(1);
				break;
			case BaseData.TrainingState.WAIT_COMPLETE:
				// Because pending resets only in UpdateUI, a second automatic request needs
				// UpdateUI to run after the first.
				if (!pending)
				{
					pending = true;
					EnableTrainButton(1);
					MyNetworkHandler.Instance.FinishTrainSoldier(minionInfo.soldierSpec.soliderSpecId);
				}
				break;
		}


		if (minionInfo.GetTrainingState() == BaseData.TrainingState.TRAINING)
		{
			Desc.text = "Train: " +  Utils.FormatTime(minionInfo.GetTrainingRemainTime()) + "\nFinish now:";
			// While training, the button label shows the gem cost to finish now, updated every
			// frame.
			BtnLbl.text = minionInfo.CalculateGemCost().ToString();
		}
		else Desc.text = string.Empty;
	}
}
