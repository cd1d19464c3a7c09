/*
 * Lets the player pick a rally point for the current tower. On enable, Init scales a range circle
 * to the tower's range. In Update, a left click that lies on the move path goes to SetRallyPoint.
 * That method accepts the point only within _currentRange of the panel, plays a pooled flag
 * effect, passes the point with the tower id to the game adapter and closes the panel. A click off
 * the path shows a pooled failure effect instead.
 */
using DG.Tweening;
using TowerDefense.Unit;
using UnityEngine;

public class SetRallyPanel : BasePanel
{
    public GameObject RangeCircle;
    public UISprite Flag;

    private float _defaultSize;
    private float _currentRange;

    void Awake()
    {
        // The circle's sprite width divided by 200 is the unit SetRange scales against.
        _defaultSize = RangeCircle.GetComponent<UISprite>().localSize.x / 200;
    }

    protected override void Update()
    {
        base.Update();
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 checkPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            checkPoint.z = 0;
            if (Utils.CheckPointOnMovePath(Camera.main.ScreenToWorldPoint(Input.mousePosition), false))
            {
                SetRallyPoint(checkPoint);
            }
            else
            {
                GameObject selectFail = EffectPool.Instance.GetEffect(ResourceManager.SELECT_FAIL);
                selectFail.transform.position = checkPoint;
                // The pooled effect is deactivated after the length of its current animator state
                // on layer 0, which returns it for reuse.
                Tween delay = DOTween.Sequence().AppendInterval(selectFail.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length).AppendCallback(() =>
                {
                    selectFail.SetActive(false);
                });
            }
        }
    }

    void OnEnable()
    {
        Init();
    }

    public override void Init()
    {
        // With no tower, the previous range and circle scale are kept.
        if (CurrentTower != null)
        {
            SetRange(CurrentTower.GetComponent<BaseTower>().TowerData.TowerSpec.range);
        }
        RangeCircle.SetActive(true);
        Flag.color = Color.white;
        // Removes any TweenAlpha left on the flag, so it stays at the plain white set above.
        Destroy(Flag.GetComponent<TweenAlpha>());
    }

    public void SetRange(float radius)
    {
        _currentRange = radius;
        // For example, a 400-wide sprite gives _defaultSize 2, so a radius of 3 scales the circle
        // to 1.5.
        RangeCircle.transform.localScale = Vector3.one * radius / _defaultSize;
    }

    public void UpdateFlagPosition(Vector3 flagPos)
    {
        Flag.transform.position = flagPos;
        MyDebug.Log("Rally Point: " + flagPos);
    }

    /// <summary>
    /// Sets the rally point.
    /// </summary>
    /// <param name="checkPoint">Check point.</param>
    public void SetRallyPoint(Vector3 checkPoint)
    {
        checkPoint.z = 0;
        // Distance is measured from the panel's own position, which Update sets from RealPosition.
        // A click beyond the range does nothing, and the panel stays open.
        if (Vector3.Distance(transform.position, checkPoint) <= _currentRange)
        {
            MyDebug.Log("SetRallyPoint");

            GameObject rallyFalg = EffectPool.Instance.GetEffect(ResourceManager.RALLY_FLAG);
            rallyFalg.transform.position = checkPoint;
            Tween delay = DOTween.Sequence().AppendInterval(rallyFalg.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length).AppendCallback(() =>
            {
                rallyFalg.SetActive(false);
            });

            CampaignScene.Instance.gameAdapter.SetRallyPoint(CurrentTower.GetComponent<BaseTower>().TowerData.Id, checkPoint);
            // Deactivating stops click handling in Update. Enabling the panel again reruns Init
            // through OnEnable.
            gameObject.SetActive(false);
        }
    }
}
