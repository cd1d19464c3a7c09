/*
 * Base for scene controllers that route the Escape key to a subclass's back handler, drive the
 * persistent loading panel through a coroutine, and switch scenes only after that panel finishes
 * showing. It also toggles tutorial groups.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class BaseScene : MonoBehaviour
{
    public bool ShowLoadingWhenStart;
    public Action OnShowLoadingComplete;

    public TutorialPanel tutorialPanel;

    protected virtual void Start()
    {
        if (ShowLoadingWhenStart)
        {
            // Passes isShow false, so the panel is activated but SetShow is asked to hide it.
            SetShowLoading(0.5f, false, OnShowLoadingComplete);
        }
    }

    protected virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnPressBack();
        }
    }

    protected abstract void OnPressBack();

    private void SetShowLoading(float delay, bool isShow, Action onFinish = null)
    {
        StartCoroutine(IESetShowLoading(delay, isShow, onFinish));
    }

    private System.Collections.IEnumerator IESetShowLoading(float delay, bool isShow, Action onFinish = null)
    {
        yield return new WaitForSeconds(delay);
        Singleton<DontDestroy>.Instance.LoadingPanel.gameObject.SetActive(true);
        Singleton<DontDestroy>.Instance.LoadingPanel.SetShow(isShow, onFinish);
    }

    public static void ChangeSceneFromAnywhere(string sceneName)
    {
        var go = SceneManager.GetActiveScene().GetRootGameObjects();
        // Each root object carrying a BaseScene gets ChangeScene; with none, nothing happens.
        foreach(var o in go)
        {
            if (o.GetComponent<BaseScene>() != null)
                o.GetComponent<BaseScene>().ChangeScene(sceneName);
        }
    }

    public void ChangeScene(string sceneName)
    {
        // Closing dialogs and loading the scene wait for the loading panel's completion callback.
        SetShowLoading(0, true, () =>
        {
            DialogManager.Instance.CloseAllDialog();
            Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
            TWAssetBundleManager.instance.LoadLevel("scenes", sceneName);
        });
    }

    public virtual void SetShowTutorial(bool isShow, int group)
    {
        tutorialPanel.gameObject.SetActive(isShow);
        for (int i = 0; i < tutorialPanel.tutorialsGroup.Length; ++i)
        {
            // Only index group stays active; an out-of-range group hides every one.
            tutorialPanel.tutorialsGroup[i].gameObject.SetActive(i == group);
        }
    }
}
