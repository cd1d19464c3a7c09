/*
 * Turns campaign actions into SmartFoxServer extension requests. Each method packs its arguments
 * into an SFSObject under ParamId keys and sends it through NetworkConnector.Instance.SfsServices.
 * Most requests are addressed to the last joined room, while UseItemCampaign and CompleteCampaign
 * pass no room. Every method only sends and returns nothing to the caller.
 */
using UnityEngine;


namespace TowerDefence
{
    namespace Network
    {
        public class CampaignNetworkHandler : MonoBehaviour
        {
            /// <summary>
            /// Assigned in Awake, so it stays null until this component has woken, and a later
            /// instance overwrites it.
            /// </summary>
            public static CampaignNetworkHandler Instance;

            void Awake()
            {
                Instance = this;
            }

            public void StartGame()
            {
                // Sends an empty payload; the literal command name is used as is.
                NetworkConnector.Instance.SfsServices.Send(new Sfs2X.Requests.ExtensionRequest("eG", new Sfs2X.Entities.Data.SFSObject(), NetworkConnector.Instance.SfsServices.LastJoinedRoom));
            }

            public void Surrender()
            {
                NetworkConnector.Instance.SfsServices.Send(new Sfs2X.Requests.ExtensionRequest(SFCommand.PLAYER_SURRENDER, new Sfs2X.Entities.Data.SFSObject(), NetworkConnector.Instance.SfsServices.LastJoinedRoom));
            }

            public void BuildTower(int type, Vector3 buildPos)
            {
                Sfs2X.Entities.Data.ISFSObject data = new Sfs2X.Entities.Data.SFSObject();
                // Only x and y of the position are sent, so any z value is dropped.
                data.PutInt(ParamId.towerType, type);
                data.PutFloat(ParamId.xPos, buildPos.x);
                data.PutFloat(ParamId.yPos, buildPos.y);

                NetworkConnector.Instance.SfsServices.Send(new Sfs2X.Requests.ExtensionRequest(SFCommand.BUILD_TOWER, data, NetworkConnector.Instance.SfsServices.LastJoinedRoom));
            }

            /// <summary>
            /// Only the level is logged, while the request carries entity id, level and sub-level.
            /// </summary>
            public void UpgradeTower(int id, int level, int subLevel)
            {
                MyDebug.Log("Request UpgradeTower " + level);
                Sfs2X.Entities.Data.ISFSObject data = new Sfs2X.Entities.Data.SFSObject();
                data.PutInt(ParamId.entityId, id);
                data.PutInt(ParamId.level, level);
                data.PutInt(ParamId.towerSupLevel, subLevel);

                NetworkConnector.Instance.SfsServices.Send(new Sfs2X.Requests.ExtensionRequest(SFCommand.LEVELUP_TOWER, data, NetworkConnector.Instance.SfsServices.LastJoinedRoom));
            }

            /// <summary>
            /// The skill is identified by its name, sent as a UTF string next to the tower's entity
            /// id.
            /// </summary>
            public void UpgradeSkillTower(int towerId, string skillName)
            {
                Sfs2X.Entities.Data.ISFSObject data = new Sfs2X.Entities.Data.SFSObject();
                data.PutInt(ParamId.entityId, towerId);
                data.PutUtfString(ParamId.name, skillName);
                NetworkConnector.Instance.SfsServices.Send(new Sfs2X.Requests.ExtensionRequest(SFCommand.LEVEL_UP_SKILL_TOWER, data, NetworkConnector.Instance.SfsServices.LastJoinedRoom));
            }

            public void SellTower(int towerId)
            {
                Sfs2X.Entities.Data.ISFSObject data = new Sfs2X.Entities.Data.SFSObject();
                data.PutInt(ParamId.entityId, towerId);
                NetworkConnector.Instance.SfsServices.Send(new Sfs2X.Requests.ExtensionRequest(SFCommand.SELL_TOWER, data, NetworkConnector.Instance.SfsServices.LastJoinedRoom));
            }

            /// <summary>
            /// The request carries nothing except the tower's entity id.
            /// </summary>
            public void Attack(int towerId)
            {
                MyDebug.Log("Attack towerid " + towerId);
                Sfs2X.Entities.Data.ISFSObject data = new Sfs2X.Entities.Data.SFSObject();
                data.PutInt(ParamId.entityId, towerId);
                NetworkConnector.Instance.SfsServices.Send(new Sfs2X.Requests.ExtensionRequest(SFCommand.ATTACK_CMD, data, NetworkConnector.Instance.SfsServices.LastJoinedRoom));
            }
            /// <summary>
            /// The rally point goes under the campx and campy keys rather than the xPos and yPos
            /// keys used by the other position requests.
            /// </summary>
            public void SetRallyPoint(int towerId, Vector3 rallyPoint)
            {
                Sfs2X.Entities.Data.ISFSObject data = new Sfs2X.Entities.Data.SFSObject();
                data.PutInt(ParamId.entityId, towerId);
                data.PutFloat(ParamId.campx, rallyPoint.x);
                data.PutFloat(ParamId.campy, rallyPoint.y);
                NetworkConnector.Instance.SfsServices.Send(new Sfs2X.Requests.ExtensionRequest(SFCommand.TOWER_CAMP, data, NetworkConnector.Instance.SfsServices.LastJoinedRoom));
            }

            public void UnFreezeTower(int towerId)
            {
                Sfs2X.Entities.Data.ISFSObject data = new Sfs2X.Entities.Data.SFSObject();
                data.PutInt(ParamId.entityId, towerId);
                NetworkConnector.Instance.SfsServices.Send(new Sfs2X.Requests.ExtensionRequest(SFCommand.UNFROZEN_TOWER, data, NetworkConnector.Instance.SfsServices.LastJoinedRoom));
            }

            /// <summary>
            /// The creep type is sent under the soldier spec id key, together with the x and y of
            /// the drop point.
            /// </summary>
            public void DropCreep(int type, Vector3 dropPos)
            {
                Sfs2X.Entities.Data.ISFSObject data = new Sfs2X.Entities.Data.SFSObject();
                data.PutInt(ParamId.soliderSpecId, type);
                data.PutFloat(ParamId.xPos, dropPos.x);
                data.PutFloat(ParamId.yPos, dropPos.y);
                NetworkConnector.Instance.SfsServices.Send(new Sfs2X.Requests.ExtensionRequest(SFCommand.SUMMON_MONSTERS, data, NetworkConnector.Instance.SfsServices.LastJoinedRoom));
            }

            /// <summary>
            /// Uses the same xPos and yPos keys as BuildTower and DropCreep for the target point.
            /// </summary>
            public void UseItem(int itemType, Vector3 targetPos)
            {
                Sfs2X.Entities.Data.ISFSObject data = new Sfs2X.Entities.Data.SFSObject();
                data.PutInt(ParamId.itemType, itemType);
                data.PutFloat(ParamId.xPos, targetPos.x);
                data.PutFloat(ParamId.yPos, targetPos.y);
                NetworkConnector.Instance.SfsServices.Send(new Sfs2X.Requests.ExtensionRequest(SFCommand.USE_ITEM, data, NetworkConnector.Instance.SfsServices.LastJoinedRoom));
            }

			/// <summary>
			/// Carries only the item type and gives no room, unlike UseItem.
			/// </summary>
			public void UseItemCampaign(int itemType)
			{
				Sfs2X.Entities.Data.ISFSObject data = new Sfs2X.Entities.Data.SFSObject();
				data.PutInt(ParamId.itemType, itemType);
				NetworkConnector.Instance.SfsServices.Send(new Sfs2X.Requests.ExtensionRequest("uIC", data));
			}

            public void StartWave()
            {
                NetworkConnector.Instance.SfsServices.Send(new Sfs2X.Requests.ExtensionRequest(SFCommand.START_WAVE, new Sfs2X.Entities.Data.SFSObject(), NetworkConnector.Instance.SfsServices.LastJoinedRoom));
            }

            /// <summary>
            /// Reports remaining hp, chapter, level and hero id, with no room argument.
            /// </summary>
            public void CompleteCampaign(int hp, int mapChaper, int mapLevel, int heroId)
            {
                Sfs2X.Entities.Data.ISFSObject data = new Sfs2X.Entities.Data.SFSObject();
                data.PutInt(ParamId.hp, hp);
                data.PutInt(ParamId.mapChapter, mapChaper);
                data.PutInt(ParamId.mapLevel, mapLevel);
                data.PutInt(ParamId.heroId, heroId);
				NetworkConnector.Instance.SfsServices.Send(new Sfs2X.Requests.ExtensionRequest("cCp", data));
            }

            /// <summary>
            /// The hero is sent under the generic entity id key.
            /// </summary>
            public void MoveHero(int heroId, Vector3 targetPos)
            {
                Sfs2X.Entities.Data.ISFSObject data = new Sfs2X.Entities.Data.SFSObject();
                data.PutInt(ParamId.entityId, heroId);
                data.PutFloat(ParamId.xPos, targetPos.x);
                data.PutFloat(ParamId.yPos, targetPos.y);
                NetworkConnector.Instance.SfsServices.Send(new Sfs2X.Requests.ExtensionRequest(SFCommand.MOVE_HERO, data, NetworkConnector.Instance.SfsServices.LastJoinedRoom));
            }
        }
    }
}
