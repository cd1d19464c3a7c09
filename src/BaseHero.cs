/*
 * Base class for player-controlled heroes. It adds a selection flag with a child icon, hero move
 * requests sent through the game adapter, and an hp-ratio callback raised before the base hit
 * handling. Selection only takes effect on the scene's current hero, and it is mirrored into the
 * hero-info UI toggle.
 */
using System;
using DG.Tweening;
using UnityEngine;

using TowerDefense;

public class BaseHero : BaseSoldier
{
    public bool IsSelected;
    private GameObject selectIcon;

    public Action<float> OnHpChange;

    protected override void Init()
    {
        IsSelected = false;
        // Each hero gets its own instantiated icon, parented at its local origin and kept hidden
        // until the hero is selected.
        selectIcon = Instantiate(ResourceManager.GetInGameAsset(ResourceManager.SELECT_ICON)) as GameObject;
        selectIcon.transform.SetParent(transform);
        selectIcon.transform.localPosition = Vector3.zero;
        selectIcon.SetActive(false);
    }

    public virtual void StartMoveToPoint(Vector3 targetPos)
    {
        SetSelect(false);
        _targetBlocked = null;
        _animator.ResetTrigger("attack");
        // The move is only requested through the adapter by hero Id; this method does not move the
        // transform itself.
        CampaignScene.Instance.gameAdapter.MoveHero(Id, targetPos);
    }

    void OnMouseUpAsButton()
    {
        // A click flips the UI toggle rather than calling SetSelect directly.
        CampaignScene.Instance.MyHeroInfo.GetComponent<UIToggle>().value = !IsSelected;
    }

    public void SetSelect(bool isSelect)
    {
        // Heroes other than CurrentHero ignore the call, so their flag and icon stay unchanged.
        if (CampaignScene.Instance.CurrentHero == this)
        {
            IsSelected = isSelect;
            selectIcon.SetActive(isSelect);
            CampaignScene.Instance.MyHeroInfo.GetComponent<UIToggle>().value = isSelect;
        }
    }

    public override void GetHit(int hp)
    {
        if (OnHpChange != null)
            OnHpChange((float)hp / SoldierSpec.hp);
        base.GetHit(hp);
    }

    void OnClick()
    {
        Debug.Log("OnClick hero");
        if(!IsDead)
            SetSelect(!IsSelected);
    }
}
