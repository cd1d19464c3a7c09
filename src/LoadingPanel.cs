using UnityEngine;

[RequireComponent(typeof(UIPlayTween))]
public class LoadingPanel : MonoBehaviour {
	public System.Action OnFinishAction;

	void Start()
	{
		EventDelegate.Set(GetComponent<UIPlayTween>().onFinished, OnFinishTween);
	}

	/// <summary>
	/// Each call replaces any pending callback, so only the latest transition's action runs.
	/// </summary>
	public void SetShow(bool isShow, System.Action finishAction = null)
	{
		OnFinishAction = finishAction;
		GetComponent<UIPlayTween>().Play(isShow);	
	}

	void OnFinishTween()
	{
		// Cleared before running so a later tween finish cannot fire it twice.
		if(OnFinishAction != null)
		{
			System.Action action = OnFinishAction;
			OnFinishAction = null;
			action();
		}
	}
}
