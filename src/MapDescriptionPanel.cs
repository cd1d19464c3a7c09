/*
 * Shows the chosen map's title, description, preview and earned stars, and starts the campaign
 * level when the battle button is pressed. SetMapInfo fills the panel, remembers the chapter and
 * level, and starts a slow auto-scroll of the description. Dragging the description stops that
 * scroll, and releasing it starts the scroll again from where it is. StartCampaign saves the hero,
 * chapter and level in ShareData and sends a SmartFoxServer extension request for the level.
 */
using DG.Tweening;
using TowerDefense.Data;
using UnityEngine;

public class MapDescriptionPanel : MonoBehaviour
{
    public DefensePanel HeroPanel;

    public UILabel MapTitle;

    public UILabel MapDesc;

    public UIButton CloseBtn;

    public UIButton BattleBtn;

    public UISprite MapPreview;

    public UIToggle[] Stars;

    public UIProgressBar autoScrollTrigger;

    public UIScrollView descScroll;

    private int currChapter;

    private int currLevel;

    private DG.Tweening.Tween autoScrollTween;

    public const float DEFAULT_RATIO = 1.775f;

    private void Start()
    {
        EventDelegate.Add(CloseBtn.onClick, () => {
            gameObject.SetActive(false);
        });

        EventDelegate.Add(BattleBtn.onClick, () =>
        {
            MyDebug.Log("Want to play chapter " + currChapter + " and level " + currLevel);
            Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(true);
            // Disabling the button blocks further presses while the waiting panel is up.
            BattleBtn.isEnabled = false;
            StartCampaign(currChapter, currLevel);
        });
        descScroll.onDragStarted += () => {
            if (autoScrollTween != null)
            {
                autoScrollTween.Kill();
            }
        };

        descScroll.onDragFinished += () => {
            StartAutoScroll();
        };

        // Scales the panel by the screen's aspect ratio against 1.775, e.g. 4:3 (1.333) gives
        // about 0.75 and 16:9 gives about 1.
        float ratio = (float)Screen.width / (float)Screen.height;
        transform.localScale = Vector3.one * (ratio / DEFAULT_RATIO);
    }

    void StartAutoScroll()
    {
        // Tweens the progress bar to 1 at a steady rate after a 2 s delay, taking 15 s for the
        // full range, e.g. 6 s when starting from 0.6.
        autoScrollTween = DOTween.To(() => { return autoScrollTrigger.value; }, x => { autoScrollTrigger.value = x; }, 1, (1 - autoScrollTrigger.value) * 15).SetEase(Ease.Linear).SetDelay(2);
    }

    /// <summary>
    /// Thiết lập các thông số hiển thị
    /// </summary>
    /// <param name="title">Tên nhiệm vụ</param>
    /// <param name="desc">Mô tả ngắn</param>
    /// <param name="numStar">số sao mà player đạt dược trong nv</param>
    public void SetMapInfo(int chapter, int level, string title, string desc, int numStar)
    {
        HeroPanel.gameObject.SetActive(ShareData.MyUserInfo.ListHeroInfo != null && ShareData.MyUserInfo.ListHeroInfo.Count > 0);
        HeroPanel.InitUI();
        currChapter = chapter;
        currLevel = level;
        MapTitle.text = title;

        MapDesc.text = desc;

        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].value = i < numStar;
        }

        // Preview sprite name, e.g. chapter 2 level 3 gives C2_LV03_thump.
        MapPreview.spriteName = string.Format("C{0}_LV{1:00}_thump", chapter, level);
        StartAutoScroll();
    }

    public  void  StartCampaign(int chapter, int level)
    {
        MyDebug.Log("StartCampaign");
        ShareData.HeroId = HeroPanel.GetHeroId();
        ShareData.PlayingChapter = chapter;
        ShareData.PlayingLevel = level;

        Sfs2X.Entities.Data.ISFSObject param = new Sfs2X.Entities.Data.SFSObject();
        param.PutInt(TowerDefence.Network.ParamId.mapChapter, chapter);
        param.PutInt(TowerDefence.Network.ParamId.mapLevel, level);
        TowerDefence.Network.NetworkConnector.Instance.SfsServices.Send(new Sfs2X.Requests.ExtensionRequest("sC", param));
    }

    void OnEnable()
    {
        // Each time the panel opens, the running scroll tween is stopped and the progress goes
        // back to 0.
        autoScrollTween.Kill();
        autoScrollTrigger.value = 0;
    }
}
