/*
 * Lets the player drag an enemy-unit icon onto the battlefield to summon it. SetItemData picks the
 * icon sprite and prefab path from the item's type. While a drag is in progress, a preview
 * instance follows the pointer, camera scrolling is switched off, and a blocked-drop marker is
 * placed at the attack range of the farthest opposing tower. On release the preview is destroyed,
 * and gameAdapter.DropCreep is called only when the point lies on a move path and passes
 * CheckDropCorrect. StartCountDown drains a radial fill from 1 to 0 and then restores the button
 * sprite.
 */
using UnityEngine;
using System.Collections.Generic;
using TowerDefense.Data;
using TowerDefense.Unit;
using DG.Tweening;

public class InGameItem : MonoBehaviour {

    public EnemyItemData itemData;
    public UISprite ItemBkg;
    public UISprite CountdownBkg;

    private GameObject itemReview;

    void Start()
    {
		UIEventListener.Get(this.gameObject).onDragStart += DragStart;
		UIEventListener.Get(this.gameObject).onDrag += Dragging;
		UIEventListener.Get(this.gameObject).onDragEnd += DragEnd;
    }

    public void SetItemData(EnemyItemData data)
    {
        itemData = data;
        // The numeric type is cast to EnemyName, and that name becomes both the sprite name and
        // the prefab file name, so type 35 gives "Dothrak" and ".../Dothrak.prefab"; a type with
        // no enum member yields its digits instead.
        itemData.IconName = ((WavesEnemyContainer.EnemyName)itemData.Type).ToString();
        itemData.PrefabName = ResourceManager.PathPrefabEnemy + itemData.IconName + ".prefab";
        GetComponent<UISprite>().spriteName = itemData.IconName;
        GetComponent<UISprite>().MakePixelPerfect();
    }


    public void StartCountDown(float timeCountdown)
    {
        ItemBkg.spriteName = "Btn_solider2";
        CountdownBkg.gameObject.SetActive(true);
		// Tweens the overlay's fillAmount linearly from 1 to 0 over timeCountdown seconds, and the
		// completion callback puts back the normal sprite and hides the overlay.
		DOTween.To(x => CountdownBkg.fillAmount = x, 1, 0, timeCountdown).SetEase(Ease.Linear)
            .OnComplete(() => {
                 ItemBkg.spriteName = "Btn_solider";
                 CountdownBkg.gameObject.SetActive(false);
        });
    }
   
    //-------------CALL BACK------------//
	private void DragStart(GameObject go)
	{
        BaseTower farestTower = GetFarestOpponnetTower(); 
        
        if (farestTower != null)
        {
            // The sign pushes the boundary past the tower's range on the side the player's units
            // come from; with tower x 5, range 2 and order 0, the marker sits at x 3.
            bool isRunLeft = ShareData.MyData.PlayerOrder == 0;                
            int sign = isRunLeft ? -1 : 1;
            CampaignScene.Instance.DropZoneDisable.gameObject.SetActive(true);
            CampaignScene.Instance.DropZoneDisable.SetDisableDropZone(!isRunLeft, farestTower.transform.position.x + farestTower.TowerData.TowerSpec.range * sign);
        }

		CameraScroller.Instance.CanDrag = false;
		// One preview is created per drag under SoldiersHolder, and DragEnd clears it so the next
		// drag builds a fresh one.
		if (itemReview == null)
		{
			itemReview = Instantiate(ResourceManager.GetInGameAsset(itemData.PrefabName)) as GameObject;
			itemReview.transform.SetParent(CampaignScene.Instance.SoldiersHolder);
		}

		Vector3 currentPositionInWorld = GetCurrentMouseInWorldPos();
		itemReview.transform.position = currentPositionInWorld; 

    }

	private void Dragging(GameObject go, Vector2 pos)
	{
		if (itemReview != null) {
			itemReview.transform.position = GetCurrentMouseInWorldPos();
		}

	}

	private void DragEnd(GameObject go)
	{
        CampaignScene.Instance.DropZoneDisable.gameObject.SetActive(false);
        CameraScroller.Instance.CanDrag = true;

        // The preview is removed before the drop is validated, so it disappears whether or not the
        // summon is sent.
        Destroy(itemReview);
        itemReview = null;

		Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (Utils.CheckPointOnMovePath(pos, false) && CheckDropCorrect(pos.x))
        {
            CampaignScene.Instance.gameAdapter.DropCreep(itemData.Type, pos);
        }
	}

	private Vector3 GetCurrentMouseInWorldPos()
	{
		Vector3 ret = Input.mousePosition;

		ret = Camera.main.ScreenToWorldPoint(ret);
		ret.z = 0;

		return ret;
        
	}
    
    /// <summary>
    /// Mirrors the boundary drawn in DragStart: for order 0 the drop x must be below tower x minus
    /// range (tower 5, range 2: 2.5 passes, 3.5 fails), otherwise above tower x plus range. With no
    /// qualifying tower every x passes.
    /// </summary>
    private bool CheckDropCorrect(float xCheck)
    {
        BaseTower farestTower = GetFarestOpponnetTower();
        if (farestTower != null)
        {
            bool isRunLeft = ShareData.MyData.PlayerOrder == 0;                
            int sign = isRunLeft ? 1 : -1;
            float farestPosX = farestTower.transform.position.x - farestTower.TowerData.TowerSpec.range * sign;
            return (farestPosX - xCheck) * sign > 0;
        }
        return true;
    }

    /// <summary>
    /// Among the competitor's towers, excluding gold mines, this returns the one with the smallest
    /// x for order 0 and the largest x otherwise; it returns null when the competitor has no entry
    /// or only gold mines.
    /// </summary>
    private BaseTower GetFarestOpponnetTower()
    {
        BaseTower ret = null;
        if (CampaignScene.Instance.ListTower.ContainsKey(ShareData.CompetitorData.PlayerId))
        {
            List<BaseTower> opponentTower = CampaignScene.Instance.ListTower[ShareData.CompetitorData.PlayerId];
            bool isRunLeft = ShareData.MyData.PlayerOrder == 0;                
            int sign = isRunLeft ? 1 : -1;
            foreach (BaseTower tower in opponentTower)
            {
                // The gold mine never sets the drop limit.
                if (tower.TowerData.Type == (int) BaseTower.TowerType.GOLD_MINE)
                    continue;
                if (ret == null)
                {
                    ret = tower;
                }
                else if ((ret.transform.position.x - tower.transform.position.x) * sign > 0)
                {
                    ret = tower;
                }
            }
        }
        return ret;
    }
}
