/*
 * Shared base for towers. It holds the server TowerData, the display level, the sprite and the
 * Spine soldier, and turns server updates into visuals. UpdateTower stores the data and calls
 * SetLevel, whose overrides call UpdateTowerImage; it then refreshes the tower's soldiers and
 * panel. Attacks go through ShootTarget, which starts the overridable Fire coroutine once per
 * skill. Freezing pairs a tap counter, consumed in OnClick, with the frozen affect, whose end
 * plays the break animation.
 */
using Nova;
using SmartFoxClientAPI.Data;
using Spine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TowerDefence.Constant;
using TowerDefence.Network;
using TowerDefense.Data;
using TowerDefense.Unit;
using UnityEngine;

namespace TowerDefense.Unit
{
    public abstract class BaseTower : AliveObject
    {
        /// <summary>
        /// Values 1 to 4 fall into class 1. Everything from STARK_ARCHER up, including GOLD_MINE,
        /// falls into class 2 wherever the code compares against STARK_ARCHER.
        /// </summary>
        public enum TowerType 
		{
			DOTHRAKI_ARCHER = 1,
			DOTHRAKI_BARRACK = 2,
			DOTHRAKI_MAGE = 3,
			DOTHRAKI_CANNON = 4,
			STARK_ARCHER = 5,
			STARK_BARRACK = 6,
			STARK_MAGE = 7,
			STARK_CANNON = 8,
			GOLD_MINE = 9,
        };

        #region Public Fields

        public SpriteRenderer TowerImage;
        public Animator TowerSoldier;
        public TowerData TowerData;
        public TWTerrain MyTerrain;

        /// <summary>
        /// class 1: hector, arador, ... skill bullet appear pos and enemy target pos
        /// </summary>
        public Vector3[] Class1BulletAppearPos;

        /// <summary>
        /// class 1: hector, arador, ... tower soldier pos
        /// </summary>
        public Vector3[] Class1TowerSoldierPos;

        /// <summary>
        /// class 2: balon, total, ... skill bullet appear pos and enemy target pos
        /// </summary>
        public Vector3[] Class2BulletAppearPos;

        /// <summary>
        /// class 2: balon, total ... tower soldier pos
        /// </summary>
        public Vector3[] Class2TowerSoldierPos;

        public BasePanel MyUpdatePanelLayer;

        /// <summary>
        /// Display level, counted from 1. The Class arrays are indexed with Level - 1, so Level
        /// must be at least 1 and within their length before positions are read.
        /// </summary>
        protected int Level;
        private GameObject FreezeTowerEffect;
        private int NumTapFreeze; // フリーズ状態で画面を指定回数タップで解除
        #endregion

        #region Public Methods

        /// <summary>
        /// Compares the tower's owner id with the local player's id. Without TowerData the tower
        /// counts as not owned, which makes OnClick ignore taps.
        /// </summary>
        public bool IsMine
        {
            get
            {
                if (TowerData != null)
                {
                    return TowerData.OwnerId == NetworkConnector.Instance.SfsServices.MySelf.PlayerId;
                }
                return false;
            }
        }

        /// <summary>
        /// The frozen effect is created once per tower, as a child at the tower's origin, and is
        /// only toggled after that.
        /// </summary>
        public override void Awake()
        {
            base.Awake();

            NumTapFreeze = 0;
            FreezeTowerEffect = Instantiate(ResourceManager.GetInGameAsset(ResourceManager.FROZEN_STOMPING)) as GameObject;
            FreezeTowerEffect.transform.SetParent(transform);
            FreezeTowerEffect.transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Derives draw order from height: y = 2.35 gives -23 for the tower and -22 for its
        /// soldier, so towers lower on screen draw in front.
        /// </summary>
        public void UpdateZOrder()
        {
            if (TowerImage != null)
            {
                TowerImage.sortingOrder = -(int)(transform.position.y * 10f);
            }

            if (TowerSoldier != null)
            {
                TowerSoldier.GetComponent<Renderer>().sortingOrder = TowerImage.sortingOrder + 1;
            }
        }



        /// <summary>
        /// Stores Level, enlarges towers above level 1 by 10 percent, refills the HP bar and
        /// recomputes draw order. Overrides call this before UpdateTowerImage.
        /// </summary>
        public virtual void SetLevel(int level)
        {
            Level = level;
            if (level > 1)
            {
                transform.localScale = Vector3.one * 1.1f;
            }

            if(HpBar != null)
            {
                HpBar.SetCurrentProgress(1f, true);
            }

            UpdateZOrder();
        }

        /// <summary>
        /// Art exists for two base tiers: levels 1 and 2 use tier 1, level 3 and above tier 3. The
        /// sprite number is tier + supLevel - 1, so level 3 with supLevel 2 gives 4, and level 2
        /// with supLevel 1 gives 1. Spine assets come from the Level1 or Level3 folder, and
        /// supLevel is added to the folder name only at tier 3.
        /// </summary>
        protected void UpdateTowerImage(string towerTypeName, int level, int supLevel, int towerType)
        {
            int intialLevel = level;
            if (level >= 3)
            {
                intialLevel = 3;
            }
            else
            {
                intialLevel = 1;
            }

            string supLevelStr = intialLevel == 1 ? string.Empty : supLevel.ToString();

            // Types below STARK_ARCHER (1 to 4) use CLASS1 art; all others use CLASS2.
            string towerClassName = towerType < (int)TowerType.STARK_ARCHER ? Const.CLASS1 : Const.CLASS2;

            if (TowerImage != null)
            {
                TowerImage.sprite = ResourceManager.GetSpriteFromAsset(ResourceManager.PathTowerImage + towerClassName + towerTypeName + (intialLevel + supLevel - 1) + ".png");
            }

            if (TowerSoldier != null)
            {
                TowerSoldier.runtimeAnimatorController = ResourceManager.GetCommonAsset<RuntimeAnimatorController>(global::Utils.CreatePath(ResourceManager.PathSpineSoldier, "Level" + intialLevel, towerClassName + towerTypeName + supLevelStr, Const.SPINE_CONTROLLER_LOWER_CASE + ".overrideController"));
                TowerSoldier.GetComponent<Spine.Unity.SkeletonAnimator>().skeletonDataAsset = ResourceManager.GetCommonAsset<Spine.Unity.SkeletonDataAsset>(global::Utils.CreatePath(ResourceManager.PathSpineSoldier, "Level" + intialLevel, towerClassName + towerTypeName + supLevelStr, Const.SPINE_SKELETON_DATA + ".asset"));
                TowerSoldier.GetComponent<Spine.Unity.SkeletonAnimator>().Initialize(true);
                // Reads Level, so SetLevel must have stored it first.
                TowerSoldier.transform.localPosition = GetTowerSoldierPos();
            }
        }


        /// <summary>
        /// TowerData is replaced before SetLevel because the overrides read TowerSpec from it. The
        /// level passed combines both fields, so level 3 with supLevel 2 gives 4. This tower's
        /// soldiers then receive the new soldier spec.
        /// </summary>
        public virtual void UpdateTower(TowerData newTowerData)
        {
            MyDebug.Log("UpdateTower: " + newTowerData.TowerSpec.level);
            TowerData = newTowerData;
            SetLevel(newTowerData.TowerSpec.level + newTowerData.TowerSpec.supLevel - 1);

            List<BaseSoldier> listMySoldier = GetMySoldiers();
            foreach (var soldier in listMySoldier)
            {
                soldier.UpdateSoldier(TowerData.SoldierSpec);
            }

            if (MyUpdatePanelLayer != null)
            {
                MyUpdatePanelLayer.Init();
            }
        }

        /// <summary>
        /// Restores the build spot before destroying the tower. Destroy takes effect at the end of
        /// the frame, so removing the tower from the scene list afterwards still uses a live
        /// reference.
        /// </summary>
        public virtual void RemoveTower()
        {
            if (MyUpdatePanelLayer != null)
            {
                MyUpdatePanelLayer.gameObject.SetActive(false);
            }


            MyTerrain.SetShowTerrain(true);
            Destroy(gameObject);
            CampaignScene.Instance.RemoveTowerFromList(this);
        }

        public virtual void ShowTowerInfo()
        {

        }

        /// <summary>
        /// Rally point the specified point. Set the tower's campPos
        /// </summary>
        /// <param name="point">Point.</param>
        public virtual void SetRallyPoint(Vector3 point)
        {
            // Only stores the camp position in local data.
            TowerData.CampPos = point;
        }

        public virtual BaseBullet GetBullet(string skillName)
        {
            return null;
        }

        /// <summary>
        /// This will decide bullet from File UBBullet
        /// </summary>
        public virtual void ShootTarget(BulletData bulletData)
        {
            // The soldier turns toward the target first. Then one Fire coroutine starts per skill,
            // all with no delay, or a single plain shot when there are no skills.
            FlipTowerToTarget(bulletData.targetPos);

			if (bulletData.Skills != null && bulletData.Skills.Length > 0) 
			{
				for (int i = 0; i < bulletData.Skills.Length; i++) 
				{
					MyDebug.Log ("Play skill " + bulletData.Skills [i].Name);
					StartCoroutine (Fire (bulletData, bulletData.Skills [i],  0));
				}
			}
			else 
			{
				StartCoroutine (Fire (bulletData, null, 0));
			}
        }

        protected void FlipTowerToTarget(Vector3 targetPos)
        {
            if (TowerSoldier != null && TowerSoldier.GetComponent<Spine.Unity.SkeletonAnimator>().skeleton != null)
            {
                // FlipX is set when the tower is to the right of the target, so the soldier faces
                // left.
                TowerSoldier.GetComponent<Spine.Unity.SkeletonAnimator>().skeleton.FlipX = transform.position.x > targetPos.x ? true : false;
            }
        }

        /// <summary>
        /// The base version waits one frame and does nothing; subclasses that fire projectiles
        /// override it.
        /// </summary>
        protected virtual IEnumerator Fire(BulletData bulletData, SkillData skill, float delayTime = 0)
        {
            yield return null;
        }

        /// <summary>
        /// Sets the inherited IsFreeze flag, which makes OnClick ignore taps until DelayAction
        /// clears it after timeDisable seconds.
        /// </summary>
        public void DisableTap(float timeDisable)
        {
            IsFreeze = true;

            DelayAction(timeDisable, () =>
            {
                IsFreeze = false;
            });
        }

        /// <summary>
        /// Stores how many taps the owner needs to break free. The effect is shown only for a
        /// positive count; hiding it is left to the end of the frozen affect in ProcessAffect. For
        /// other players' towers, the first child's sprite is hidden.
        /// </summary>
        public void Freeze(int numOfTap)
        {
            NumTapFreeze = numOfTap;
            if (numOfTap > 0)
            {
                FreezeTowerEffect.SetActive(true);
            }
            
            if(!IsMine)
            {
                FreezeTowerEffect.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
            }
        }

        /// <summary>
        /// hp is the remaining value, so 150 of a 600 spec gives 0.25 on the bar. At zero or below,
        /// it plays the destroy sound and places a pooled effect at the tower. It hides that effect
        /// after the length of its current animation state and removes the tower.
        /// </summary>
        public override void GetHit(int hp)
        {
            if(HpBar != null)
            {
                HpBar.SetCurrentProgress((float)hp / (float) TowerData.TowerSpec.hp, hp <= 0);
            }

            if (hp <= 0)
            {
                SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_DESTROY);
                GameObject bustArrowsEffect = EffectPool.Instance.GetEffect(ResourceManager.BUST_ARROWS);
                DOTween.Sequence()
                    .AppendInterval(bustArrowsEffect.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length)
                    .AppendCallback(() => { bustArrowsEffect.SetActive(false); });
                bustArrowsEffect.transform.position = transform.position;
                RemoveTower();
            }
        }

        /// <summary>
        /// Takes a flag panel from the pool, binds it to this tower and places it at the tower's
        /// position.
        /// </summary>
        protected virtual void ShowUpdateMenu()
        {
            MyUpdatePanelLayer = UpdatePanelPool.Instance.GetUpdatePanel(BasePanel.PanelType.UPDATE_FLAG);
            MyUpdatePanelLayer.GetComponent<UpdatePanleLayerWithFlag>().CurrentTower = gameObject;
            MyUpdatePanelLayer.GetComponent<UpdatePanleLayerWithFlag>().Init();

            MyUpdatePanelLayer.RealPosition = transform.position;
        }

        protected void HideUpdateMenu()
        {
            UpdatePanelPool.Instance.HideAll();
        }

        /// <summary>
        /// Only the end of the frozen affect is handled here. It sets the broken trigger and hides
        /// the effect after the length of the animator's current state.
        /// </summary>
        public override void ProcessAffect(int affectId, bool isActive)
        {
            base.ProcessAffect(affectId, isActive);

            switch ((AffectConst.AFFECT_NAME) affectId)
            {
                case AffectConst.AFFECT_NAME.AFFECT_FROZEN:
                    if(!isActive)
                    {
                        FreezeTowerEffect.GetComponent<Animator>().SetTrigger("broken");
                        DOTween.Sequence()
                            .AppendInterval(FreezeTowerEffect.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length)
                            .AppendCallback(()=>
                            {
                                FreezeTowerEffect.SetActive(false);
                            });
                        
                    }
                    break;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Taps on towers the player does not own are ignored. While freeze taps remain, each tap
        /// only counts down, and the tap that reaches zero asks the server to unfreeze without
        /// opening a menu. Otherwise, unless IsFreeze is set, the tap toggles the update menu.
        /// </summary>
        void OnClick()
        {
            if (!IsMine)
            {
                return;
            }

            if(NumTapFreeze > 0)
            {
                NumTapFreeze--;
                if(NumTapFreeze <= 0)
                {
                    CampaignScene.Instance.gameAdapter.UnFreezeTower(TowerData.Id);
                }
                return;
            }

            if (IsFreeze)
            {
                return;
            }

            if (MyUpdatePanelLayer != null && MyUpdatePanelLayer.gameObject.activeSelf)
            {
                HideUpdateMenu();
            }
            else
            {
                ShowUpdateMenu();
            }
            UpdatePanelPool.Instance.HideAll(gameObject);
        }
        #endregion

        /// <summary>
        /// Soldiers are grouped by owning player. This keeps those whose OwnerId equals this
        /// tower's Id, and returns an empty list when the player has no entry.
        /// </summary>
        public List<BaseSoldier> GetMySoldiers() 
        {
            List<BaseSoldier> result = new List<BaseSoldier>();
            if (CampaignScene.Instance.ListSoldier.ContainsKey(TowerData.OwnerId)) 
            {
                foreach (var soldier in CampaignScene.Instance.ListSoldier[TowerData.OwnerId]) 
                {
                    if (soldier.OwnerId == TowerData.Id) 
                    {
                        result.Add(soldier);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Counts only living soldiers with the current soldier spec, so soldiers left from an
        /// earlier spec are not counted.
        /// </summary>
        public int GetCurrentTroopAmount() 
        {
            var listSoldier = GetMySoldiers();
            int count = 0;
            foreach (var soldier in listSoldier) {
                if (!soldier.IsDead && soldier.SoldierSpec.soliderSpecId == TowerData.SoldierSpec.soliderSpecId) 
                {
                    count++;
                }
            }
            return count;
        }

        #region Private Methods

        /// <summary>
        /// Level 1 uses index 0, and the chosen local point is passed to the inherited overload.
        /// </summary>
        public override Vector3 GetBulletAppearPos()
        {
            if (TowerData.Type < (int) TowerType.STARK_ARCHER)
            {
                return GetBulletAppearPos(Class1BulletAppearPos[Level - 1]);
            }
            else
            {
                return GetBulletAppearPos(Class2BulletAppearPos[Level - 1]);
            }
        }

        /// <summary>
        /// Uses the same class split and Level - 1 index as the bullet position.
        /// </summary>
        private Vector3 GetTowerSoldierPos()
        {
            if (TowerData.Type < (int) TowerType.STARK_ARCHER)
            {
                return Class1TowerSoldierPos[Level - 1];
            }
            else
            {
                return Class2TowerSoldierPos[Level - 1];
            }
        }

        #endregion

    }
}
