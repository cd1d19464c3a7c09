/*
 * Base class for draggable in-game item buttons. It wires NGUI drag callbacks, shows a preview
 * copy of the item's prefab that follows the pointer, and runs a cooldown fill on the button. On
 * drag start it blocks camera scrolling and creates or reuses the preview. Each drag event moves
 * the preview, and drag end destroys it and restores scrolling. Subclasses override the drag
 * handlers and CheckDropCorrect to act on the drop.
 */
using DG.Tweening;
using TowerDefense.Data;
using UnityEngine;

public abstract class BaseGameItem : MonoBehaviour
{
    public EnemyItemData itemData;
    public UISprite ItemBkg;
    public UISprite CountdownBkg;
    /// <summary>
    /// Preview object. It is null between drags, is created on the first DragStart, and is
    /// destroyed in DragEnd.
    /// </summary>
    protected GameObject itemReview;

    private void Start()
    {
        UIEventListener.Get(gameObject).onDragStart += DragStart;
        UIEventListener.Get(gameObject).onDrag += Dragging;
        UIEventListener.Get(gameObject).onDragEnd += DragEnd;
    }

    public virtual void SetItemData(EnemyItemData data)
    {
        itemData = data;
        GetComponent<UISprite>().spriteName = itemData.IconName;
        GetComponent<UISprite>().MakePixelPerfect();
    }

    public void StartCountDown(float timeCountdown)
    {
        ItemBkg.spriteName = "Btn_solider2";
        CountdownBkg.gameObject.SetActive(true);
        // The fill goes from 1 to 0 at a constant rate, so with timeCountdown 5 the overlay is
        // half empty after 2.5 seconds. The completion callback swaps the background back and
        // hides the overlay.
        DOTween.To(x => CountdownBkg.fillAmount = x, 1, 0, timeCountdown).SetEase(Ease.Linear).OnComplete(() =>
        {
            ItemBkg.spriteName = "Btn_solider";
            CountdownBkg.gameObject.SetActive(false);
        });
    }

    protected virtual void DragStart(GameObject go)
    {
        // Items whose data forbids dragging leave camera scrolling untouched and never get a
        // preview.
        if (!itemData.CanDrag)
        {
            return;
        }
        CameraScroller.Instance.CanDrag = false;
        if (itemReview == null)
        {
            itemReview = Instantiate(ResourceManager.GetInGameAsset(itemData.PrefabName)) as GameObject;
            itemReview.transform.SetParent(CampaignScene.Instance.SoldiersHolder);
        }
        itemReview.transform.position = GetCurrentMouseInWorldPos();
    }

    protected virtual void Dragging(GameObject go, Vector2 pos)
    {
        if (!itemData.CanDrag)
        {
            return;
        }
        if (itemReview != null)
        {
            itemReview.transform.position = GetCurrentMouseInWorldPos();
        }
    }

    protected virtual void DragEnd(GameObject go)
    {
        if (!itemData.CanDrag)
        {
            return;
        }
        CameraScroller.Instance.CanDrag = true;
        Destroy(itemReview);
        itemReview = null;
    }

    protected virtual void OnClick()
    {
    }

    protected Vector3 GetCurrentMouseInWorldPos()
    {
        Vector3 result = Input.mousePosition;

        result = Camera.main.ScreenToWorldPoint(result);
        // Set to zero so the preview sits on the 2D play plane rather than at the camera's depth.
        result.z = 0;
        return result;
    }

    /// <summary>
    /// The base rule accepts every x; HeroItem narrows it.
    /// </summary>
    protected virtual bool CheckDropCorrect(float xCheck)
    {
        return true;
    }
}
