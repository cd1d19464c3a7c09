/*
 * Item buttons for consumable skills. An item is used on click when it cannot be dragged, or by
 * dropping it when it can; both paths go through the game adapter's UseItem. PlaySkill is the
 * static presentation side. It maps an item type to a sound and, for three types, to a visual
 * effect placed in the world.
 */
using DG.Tweening;
using TowerDefense.Data;
using UnityEngine;

public class SkillItem : BaseGameItem
{
    /// <summary>
    /// These values match the integer item types carried in itemData.Type and passed to PlaySkill.
    /// </summary>
    public enum ItemType
    {
        GoldPlus = 1,
        HeartPlus = 2,
        FrozenStaff = 3,
        WineGourd = 4,
        Dynamite = 5
    };

    public override void SetItemData(EnemyItemData data)
    {
        base.SetItemData(data);
        // The atlas must hold a sprite named after the icon plus the suffix _disable. Data with
        // IsDisable false leaves the button's current enabled state as it is.
        GetComponent<UIButton>().disabledSprite = GetComponent<UISprite>().spriteName + "_disable";
        if (data.IsDisable)
        {
            GetComponent<UIButton>().isEnabled = false;
        }
    }

    protected override void DragEnd(GameObject go)
    {
        if (!itemData.CanDrag)
        {
            return;
        }
        // The base runs first, so the preview is gone and camera scrolling is restored before the
        // drop is judged.
        base.DragEnd(go);
        Vector3 dropPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // CanDropAnyWhere skips both checks. Otherwise the point must lie on a move path, and
        // CheckDropCorrect is the base rule here, which accepts any x.
        if (itemData.CanDropAnyWhere || (Utils.CheckPointOnMovePath(dropPos, false) && CheckDropCorrect(dropPos.x)))
        {
            CampaignScene.Instance.gameAdapter.UseItem(itemData.Type, dropPos);
        }
    }

    protected override void OnClick()
    {
        base.OnClick();
        if (!itemData.CanDrag)
        {
            // Non-draggable items take effect at once, and the position sent is Vector3.zero.
            CampaignScene.Instance.gameAdapter.UseItem(itemData.Type, Vector3.zero);
        }
    }

    public static void PlaySkill(int itemType, Vector3 targetPos)
    {
        // Integers with no matching member fall through and play nothing. GoldPlus and HeartPlus
        // only play a sound.
        switch ((ItemType)itemType)
        {
            case ItemType.FrozenStaff:
                SoundManager.Instance.PlayOneShotSe(SoundConst.ENEMY_FROZEN_STOMPING);
                FrozenStaff();
                break;
            case ItemType.Dynamite:
                SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_BOMBARD_EXPLOSION);
                Dynamite(targetPos);

                break;
            case ItemType.GoldPlus:
                SoundManager.Instance.PlayOneShotSe(SoundConst.UI_INAPP_CASH);
                break;
            case ItemType.HeartPlus:
                SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_HOLY_GRAIL);
                break;
            case ItemType.WineGourd:
                SoundManager.Instance.PlayOneShotSe(SoundConst.ENEMY_HAMMER_SMASH);
                WineGourd(targetPos);

                break;
        }
    }

    static void WineGourd(Vector3 targetPos)
    {
        targetPos.z = 0;
        var wineGourd = EffectPool.Instance.GetEffect(ResourceManager.WINE_GOURD);

        wineGourd.transform.position = targetPos;

        // The wait equals the length of the layer 0 animator state at the moment the effect is
        // fetched. After that the effect is deactivated.
        DOTween.Sequence().AppendInterval(wineGourd.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length).AppendCallback(() =>
        {
            wineGourd.SetActive(false);
        });
    }

    static void Dynamite(Vector3 targetPos)
    {
        targetPos.z = 0;
        var dynamiteFox = EffectPool.Instance.GetEffect(ResourceManager.DYNAMITE);

        dynamiteFox.transform.position = targetPos;

        // The explosion starts only after the dynamite animation ends, at the same z-zeroed
        // position. It is hidden after its own state length.
        DOTween.Sequence().AppendInterval(dynamiteFox.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length).AppendCallback(() =>
        {
            dynamiteFox.SetActive(false);
            var explosion = EffectPool.Instance.GetEffect(ResourceManager.MOTAR_EXPLOSION);
            explosion.transform.position = targetPos;

            DOTween.Sequence().AppendInterval(explosion.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length).AppendCallback(() =>
            {
                explosion.SetActive(false);
            });
        });
    }

    static void FrozenStaff()
    {
        GameObject skillObject;
        // Unlike the other effects, this one is instantiated rather than taken from EffectPool. It
        // is parented to the camera scroller so it stays in view, and AutoDestroy removes it after
        // 10 seconds.
        skillObject = Instantiate(ResourceManager.GetInGameAsset(ResourceManager.FROZEN_STAFF)) as GameObject;
        skillObject.transform.SetParent(CameraScroller.Instance.transform);
        skillObject.AddComponent<AutoDestroy>().DelayThenDestroy(10f);
        skillObject.transform.localPosition = new Vector3(0.36f, 3.2f);
    }
}
