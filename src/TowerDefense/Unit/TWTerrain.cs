/*
 * Build spot for a tower. A click toggles the tower build panel from UpdatePanelPool at this
 * spot's position, but only for the owning player and only outside GameMode NONE. AddTower
 * instantiates the prefab for the tower's type family, places it as a child slightly below the
 * spot and sets its level. It then hides the spot's sprite and collider.
 */
using System.Collections.Generic;
using DG.Tweening;
using TowerDefense.Data;
using UnityEngine;

namespace TowerDefense.Unit
{
public class TWTerrain : MonoBehaviour
{
    public List<Sprite> ListSpriteType;

    public BasePanel towerPanelLayer;
    public int playerOrder;
    public bool IsMine
    {
        get { return playerOrder == ShareData.MyData.PlayerOrder; }
    }

    public void Init(int type)
    {
        // type is used directly as an index into ListSpriteType, so it must be in range.
        GetComponent<SpriteRenderer>().sprite = ListSpriteType[type];
    }


    public void ShowUpdateMenu()
    {
        towerPanelLayer = UpdatePanelPool.Instance.GetUpdatePanel(BasePanel.PanelType.TOWER);
        towerPanelLayer.RealPosition = transform.position;
        // The pooled panel is pointed at this spot through CurrentTower.
        towerPanelLayer.GetComponent<TowerPanelLayer>().CurrentTower = gameObject;
    }

    public void HideUpdateMenu()
    {
        UpdatePanelPool.Instance.HideAll(null);
    }

	public void SetShowTerrain(bool isShow)
    {
        GetComponent<SpriteRenderer>().enabled = isShow;
        // Turning off the collider as well stops clicks on the spot once AddTower has placed a
        // tower on it.
        GetComponent<BoxCollider>().enabled = isShow;
    }

    public BaseTower AddTower(TowerData towerData)
    {
        MyDebug.Log("Build Tower Type " + towerData.Type);

        BaseTower res = null;
        Vector3 towerOffset = new Vector3(0f, -0.15f, 0f);

        // The two types of each family share one prefab, loaded from PathTowerPrefab + family +
        // "/" + CLASS1 + family + ".prefab"; MAGE and MAGE2, for example, both load the MAGE
        // prefab.
        switch (towerData.Type)
        {
                    //Cung hoa
            case (int) Const.TowerType.ARROW:
            case (int)Const.TowerType.ARROW_FAST:
                
                res = (Instantiate(ResourceManager.GetInGameAsset(ResourceManager.PathTowerPrefab + Const.ARCHER + "/" + Const.CLASS1 + Const.ARCHER + ".prefab")) as GameObject).GetComponent<BaseTower>();
                break;
            case (int)Const.TowerType.SOLDIER:
            case (int)Const.TowerType.SOLDIER2:
                res = (Instantiate(ResourceManager.GetInGameAsset(ResourceManager.PathTowerPrefab + Const.BARRACK + "/" + Const.CLASS1 + Const.BARRACK + ".prefab")) as GameObject).GetComponent<BaseTower>();
                break;
            case (int)Const.TowerType.MAGE:
            case (int)Const.TowerType.MAGE2:
                res = (Instantiate(ResourceManager.GetInGameAsset(ResourceManager.PathTowerPrefab + Const.MAGE + "/" + Const.CLASS1 + Const.MAGE + ".prefab")) as GameObject).GetComponent<BaseTower>();
                break;
            case (int)Const.TowerType.CANNON:
            case (int)Const.TowerType.CANNON_CHARCOA:
                res = (Instantiate(ResourceManager.GetInGameAsset(ResourceManager.PathTowerPrefab + Const.CANNON + "/" + Const.CLASS1 + Const.CANNON + ".prefab")) as GameObject).GetComponent<BaseTower>();
                break;
        }

        // Data and terrain are assigned before SetLevel, because the SetLevel overrides read
        // TowerData.
        res.TowerData = towerData;
        res.MyTerrain = this;
        res.transform.position = res.MyTerrain.transform.position + towerOffset;
        // Position is set in world space before parenting, so the 0.15 downward offset is kept
        // under the spot.
        res.transform.SetParent(res.MyTerrain.transform);

        res.SetLevel(towerData.TowerSpec.level);
        SetShowTerrain(false);
		return res;
    }

    void OnClick()
    {
        if (!IsMine || ShareData.GameMode == (int) Const.GameMode.NONE)
        {
            return;
        }

        // A second click while the panel is active hides it; otherwise the panel opens with a
        // sound.
        if (towerPanelLayer != null && towerPanelLayer.gameObject.activeSelf)
        {
            HideUpdateMenu();
        }
        else
        {
            ShowUpdateMenu();
            SoundManager.Instance.PlayOneShotSe(SoundConst.UI_OPEN_UPDATE_PANEL);
        }
        UpdatePanelPool.Instance.HideAll(gameObject);
    }
}
}
