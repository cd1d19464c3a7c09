/*
 * Shows either a PvP countdown timer or a wave counter, and counts the timer down each frame from
 * the value given to StartCount.
 */
using UnityEngine;
using TowerDefense.Data;

public class MatchInfo : MonoBehaviour {
	public UILabel TimeLabel;
	public UILabel waveLbl;
	float currentTime;
	int currentWave;

	public void SetMode(bool isPvp)
	{
		currentWave = 0;
		TimeLabel.transform.parent.gameObject.SetActive(isPvp);
		waveLbl.transform.parent.gameObject.SetActive(!isPvp);
	}

	public void StartCount(float time)
	{
		currentTime = time;
		
	}

	public void SetWave()
	{
		// The label is built before the increment, so the first call after SetMode shows wave 1.
		waveLbl.text = Localization.Get("UI.Wave") +" "+ (currentWave+1) + "/" + ShareData.mapInfo.enemyWaves.Count;
		currentWave ++;
	}

	void Update()
	{
		if(currentTime > 0)
		{
			currentTime -= Time.deltaTime;
			if(currentTime < 0)
				currentTime = 0;
			
			int minutes = (int)Mathf.Floor(currentTime/60);
			// Example: 125.7 s left shows 2m5s; when the timer reaches zero the label reads 0m0s
			// and updates stop.
			int seconds = (int)Mathf.Floor(currentTime) % 60;
			TimeLabel.text = minutes + "m"+seconds + "s";
		}
	}
}
