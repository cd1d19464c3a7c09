/*
 * Hero drag item that restricts where a hero can be dropped. During a drag it shows a disabled
 * zone whose edge is the range limit of the opponent tower picked by GetFarestOpponnetTower. On
 * release it checks that the drop lies on a move path and on the allowed side of that same edge.
 * Only then does it ask the game adapter to drop it.
 */
using TowerDefense.Unit;
using UnityEngine;

public class HeroItem : BaseGameItem
{
    protected override void DragStart(GameObject go)
    {
        BaseTower farestTower = GetFarestOpponnetTower();
        if (farestTower != null)
        {
            bool IsAtLeftSide = TowerDefense.Data.ShareData.MyData.PlayerOrder == 0;
            // For player order 0 the edge is tower x minus range; for order 1 it is tower x plus
            // range. This matches the boundary in CheckDropCorrect.
            int direct = IsAtLeftSide ? -1 : 1;
            CampaignScene.Instance.DropZoneDisable.gameObject.SetActive(true);
            CampaignScene.Instance.DropZoneDisable.SetDisableDropZone(!IsAtLeftSide,
                farestTower.transform.position.x + farestTower.TowerData.TowerSpec.range * direct);
        }
        // The base call runs last, so the zone is shown even for items that cannot be dragged.
        base.DragStart(go);
    }

    protected override void DragEnd(GameObject go)
    {
        bool IsDropOnTower = itemData.Type == 49 || itemData.Type == 47;//Drag and drop to tower
        CampaignScene.Instance.DropZoneDisable.gameObject.SetActive(false);
        // Unlike the preview position, z keeps the camera's value here.
        Vector3 dropPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if(Utils.CheckPointOnMovePath(dropPos, IsDropOnTower) && 
            CheckDropCorrect(dropPos.x))
        {
            CampaignScene.Instance.gameAdapter.DropCreep(itemData.Type, dropPos);
        }
        base.DragEnd(go);
    }

    BaseTower GetFarestOpponnetTower()
    {
        BaseTower towerPos = null;
        if(CampaignScene.Instance.ListTower.ContainsKey(TowerDefense.Data.ShareData.CompetitorData.PlayerId))
        {
            var listTower = CampaignScene.Instance.ListTower[TowerDefense.Data.ShareData.CompetitorData.PlayerId];
            // For order 0 the loop keeps the tower with the smallest x, and for order 1 the
            // largest. Towers of type 9 are skipped. With order 0 and towers at x 5, 2 and 8, the
            // result is the tower at 2. The method returns null if the competitor has no entry.
            int direct = TowerDefense.Data.ShareData.MyData.PlayerOrder == 0 ? 1 : -1;
            foreach (var tower in listTower)
            {
                if(tower.TowerData.Type == 9)
                {
                    continue;
                }
                if(towerPos == null)
                {
                    towerPos = tower;
                }else if((towerPos.transform.position.x - tower.transform.position.x) * direct > 0)
                {
                    towerPos = tower;
                }
            }
        }
        return towerPos;
    }

    protected override bool CheckDropCorrect(float xCheck)
    {
        BaseTower towerPos = GetFarestOpponnetTower();
        if(towerPos != null)
        {
            int direct = TowerDefense.Data.ShareData.MyData.PlayerOrder == 0 ? 1 : -1;

            float maxPos = towerPos.transform.position.x - towerPos.TowerData.TowerSpec.range * direct;
            // Example for order 0: a tower at x 2 with range 3 gives maxPos -1, so only drops
            // below -1 pass. For order 1, a tower at 8 with range 3 accepts only x above 11. With
            // no tower, any x is accepted.
            return (maxPos - xCheck) * direct > 0;
        }
        return true;
    }
}
