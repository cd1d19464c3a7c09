/*
 * Runs the campaign map. Checkpoint buttons for each chapter are unlocked from the player's saved
 * results, and pressing one opens the description panel for that chapter and level. Each played
 * level gets a star flag, and the level after it is unlocked. Two-finger pinches zoom the map
 * content between 1 and maxZoom while keeping the view inside the map, and the class buttons pan
 * to the first level of a chapter that has no star flag.
 */
using System.Collections.Generic;
using DG.Tweening;
using TowerDefense.Data;
using UnityEngine;

public class MapPanel : MonoBehaviour
{
    public GameObject MapFlagStarsPrefab;

    public Transform UiRoot;

    public Transform MapScrollView;

    public UITexture MapImage;

    public Transform[] MapCheckPointGroups;

    public UIButton[] ClassSelectBtns;

    public float ZoomSpeed = 0.005f;

    public float maxZoom = 1.5f;

    private Transform zoomObject;

    /// <summary>
    /// Screen size in pixels, used as the visible area when clamping the map position.
    /// </summary>
    private Vector2 CameraSize;

    /// <summary>
    /// Map size at the current zoom; Update and MapFocus refresh it before clamping.
    /// </summary>
    private Vector2 MapSize;

    private void Start()
    {
        CameraSize = new Vector2(Screen.width, Screen.height);
        MapSize = MapImage.localSize;
        for (int i = 0; i < MapCheckPointGroups.Length; i++)
        {
            // tempJ is the 1-based chapter and tempI the 1-based level, copied per iteration so
            // each click handler keeps its own pair.
            int tempJ = i + 1;
            for (int j = 0; j < MapCheckPointGroups[i].childCount; j++)
            {
                int tempI = j + 1;
                // Only the first level of each chapter starts enabled; the saved results below
                // unlock the rest.
                if (j > 0)
                {
                    MapCheckPointGroups[i].GetChild(j).GetComponent<UIButton>().isEnabled = false;
                }
                EventDelegate.Add(MapCheckPointGroups[i].GetChild(j).GetComponent<UIButton>().onClick, () => {
                    OnSelectMap(tempJ, tempI);
                });
            }
        }
        EventDelegate.Add(ClassSelectBtns[0].onClick, () => {
            FocusClass(0);
        });

        EventDelegate.Add(ClassSelectBtns[1].onClick, () => {
            FocusClass(1);
        });

        foreach (List<UserMapInfo> item in ShareData.MyUserInfo.ListMapData)
        {
            foreach (UserMapInfo item2 in item)
            {
                // Saved chapter and level are 1-based, so 1 is subtracted to index the groups and
                // their children.
                MapCheckPointGroups[item2.mapChapter - 1].GetChild(item2.mapLevel - 1).GetComponent<UIButton>().isEnabled = true;

                GameObject obj = NGUITools.AddChild(MapCheckPointGroups[item2.mapChapter - 1].GetChild(item2.mapLevel - 1).gameObject, MapFlagStarsPrefab);
                Transform stars = obj.transform;
                for (int i = 0; i < stars.childCount; i++)
                {
                    stars.GetChild(i).GetComponent<UIToggle>().value = i < item2.stars;
                }
                // Unlocks the next level unless this was the chapter's last checkpoint;
                // item2.mapLevel is already the next child's 0-based index.
                if (item2.mapLevel < MapCheckPointGroups[item2.mapChapter - 1].childCount)
                {
                    MapCheckPointGroups[item2.mapChapter - 1].GetChild(item2.mapLevel).GetComponent<UIButton>().isEnabled = true;
                }
            }
        }

        this.zoomObject = MapScrollView.GetChild(0);
    }
    
    private void FocusClass(int classSelected)
    {
        for (int i = 0; i < MapCheckPointGroups[classSelected].childCount; i++)
        {
            // A checkpoint with no children has no star flag and so no saved result; the first
            // such one is the focus target, and if every checkpoint has one nothing moves.
            if (MapCheckPointGroups[classSelected].GetChild(i).childCount == 0)
            { 
                // The checkpoint's world position is turned into UiRoot space and negated, so
                // moving the content by it brings that point toward the centre.
                MapFocus(-1 * (UiRoot.InverseTransformVector(MapCheckPointGroups[classSelected].GetChild(i).position)));
                return;
            }
        }
    }

    private void OnSelectMap(int chapter, int level)
    {

        if (!GameSetting.Instance.CheckShowedTutorial(Const.TUTORIAL_MAP_SELECTED))
        {
            GameSetting.Instance.SetShowedTutorial(Const.TUTORIAL_MAP_SELECTED);
            MapScene.Instance.SetShowTutorial(true, 1);
        }

        // MyClass is set to the chapter; AttackPanel reads it to choose how minions are grouped.
        ShareData.MyClass = chapter;
        MapScene.Instance.MapDescriptionPanel.gameObject.SetActive(true);
        
        int starNum = 0;
        // Stars come from saved data only when that chapter and level exist in it; otherwise 0
        // stars are shown.
        if (chapter <= ShareData.MyUserInfo.ListMapData.Count && level - 1 < ShareData.MyUserInfo.ListMapData[chapter - 1].Count)
        {
            starNum = ShareData.MyUserInfo.ListMapData[chapter - 1][level - 1].stars;
        }

        MapScene.Instance.MapDescriptionPanel.SetMapInfo(chapter, level, Localization.Get("Map.C" + chapter + "_lv" + level), Localization.Get("Map.C" + chapter + "_lv" + level + ".Desc") , starNum);
    }

    private void MapFocus(Vector3 deltaMove)
    {
        MapSize = MapImage.localSize * zoomObject.transform.localScale.x;
        Vector3 targetPos = MapScrollView.localPosition + deltaMove;
        // Clamps so the map edges never come inside the screen: x stays within half the map width
        // minus half the screen width, e.g. a 3000 px map on a 1920 px screen allows -540 to 540.
        if (targetPos.x > MapSize.x / 2 - CameraSize.x / 2)
        {
            targetPos.x = MapSize.x / 2 - CameraSize.x / 2;
        }
        if (targetPos.x < -MapSize.x / 2 + CameraSize.x / 2)
        {
            targetPos.x = - MapSize.x / 2 + CameraSize.x / 2;
        }
        if (targetPos.y > MapSize.y / 2 - CameraSize.y / 2)
        {
            targetPos.y = MapSize.y / 2 - CameraSize.y / 2;
        }
        if (targetPos.y < -MapSize.y / 2 + CameraSize.y / 2)
        {
            targetPos.y = -MapSize.y / 2 + CameraSize.y / 2;
        }
        // Moves there over half a second.
        MapScrollView.DOLocalMove(targetPos, 0.5f);
    }

    /// <summary>
    /// Same clamp as MapFocus applied to the current position, using MapSize as the caller last set
    /// it.
    /// </summary>
    private void UpdatePosition()
    {
        Vector3 targetPos = MapScrollView.localPosition;
        if (targetPos.x > MapSize.x / 2 - CameraSize.x / 2)
        {
            targetPos.x = MapSize.x / 2 - CameraSize.x / 2;
        }
        if (targetPos.x < -MapSize.x / 2 + CameraSize.x / 2)
        {
            targetPos.x = - MapSize.x / 2 + CameraSize.x / 2;
        }
        if (targetPos.y > MapSize.y / 2 - CameraSize.y / 2)
        {
            targetPos.y = MapSize.y / 2 - CameraSize.y / 2;
        }
        if (targetPos.y < -MapSize.y / 2 + CameraSize.y / 2)
        {
            targetPos.y = -MapSize.y / 2 + CameraSize.y / 2;
        }
        MapScrollView.localPosition = targetPos;
    }
    private void Update()
    {
        if (Input.touchCount == 2)
        {
            // The scroll view is off during a pinch so it does not drag the map at the same time,
            // and it only comes back on once all fingers lift.
            MapScrollView.GetComponent<UIScrollView>().enabled = false;
            var oldTouch1 = Input.GetTouch(0);
            var oldTouch2 = Input.GetTouch(1);

            //preTouches positions
            var oldTouch1Pos = oldTouch1.position - oldTouch1.deltaPosition;
            var oldTouch2Pos = oldTouch2.position - oldTouch2.deltaPosition;

            // Finger distance in the previous and current frame; spreading the fingers makes the
            // difference negative and grows the scale, e.g. 400 px to 500 px gives -100 × 0.005,
            // so the scale rises by 0.5 before clamping to 1..maxZoom.
            float preZoomFactor = (oldTouch1Pos - oldTouch2Pos).magnitude;
            float curZoomFactor = (oldTouch1.position - oldTouch2.position).magnitude;

            var DeltaMagnitude = preZoomFactor - curZoomFactor;
            zoomObject.transform.localScale -= DeltaMagnitude * ZoomSpeed * Vector3.one;
            zoomObject.transform.localScale = Mathf.Clamp(zoomObject.transform.localScale.x, 1.0f, maxZoom) * Vector3.one;
            MapSize = MapImage.localSize * zoomObject.transform.localScale.x;

            // Re-clamps the position so zooming out never shows space past the map edge.
            UpdatePosition();
        }
        else if (Input.touchCount == 0)
        {
            MapScrollView.GetComponent<UIScrollView>().enabled = true;
        }
    }
}
