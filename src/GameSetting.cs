/*
 * Audio mute flags and seen-tutorial names, kept in one lazily loaded instance. Instance reads the
 * JSON stored in PlayerPrefs under Const.PREF_SETTINGS on first access and falls back to defaults.
 * Each change writes the whole instance back, and the mute setters then ask SoundManager to
 * refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameSetting
{
    /// <summary>
    /// JsonUtility skips NonSerialized fields, so Save does not store bgm.
    /// </summary>
    [NonSerialized] public float bgm = 1.0f;
    public bool bgmMute;
    public bool seMute;
	public List<string> showedTutorials;
	private static GameSetting _instance;

    private GameSetting()
    {
        bgm = 1.0f;
        seMute = false;
        bgmMute = false;
		showedTutorials = new List<string>();
    }

    public static GameSetting Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Load();
            }
            return _instance;
        }
    }

    public bool IsMusicMute
    {
        get { return bgmMute; }
        set
        {
            bgmMute = value;
            Save();
            SoundManager.Instance.UpdateSoundSetting();
        }
    }

    public bool IsSfxMute
    {
        get { return seMute; }
        set
        {
            seMute = value;
            Save();
            SoundManager.Instance.UpdateSoundSetting();
        }
    }

    /// <summary>
    /// A name already in the list is not added twice, but Save still runs.
    /// </summary>
    public void SetShowedTutorial(string tutorialName)
    {
        if (!showedTutorials.Contains(tutorialName))
        {
            showedTutorials.Add(tutorialName);
        }
        Save();
    }

    public bool CheckShowedTutorial(string tutorialName)
    {
       return showedTutorials.Contains(tutorialName);
    }

    /// <summary>
    /// Serializes the static _instance rather than this, so it relies on callers going through
    /// Instance.
    /// </summary>
    private void Save()
    {
        PlayerPrefs.SetString(Const.PREF_SETTINGS, JsonUtility.ToJson(_instance));
    }
    
    private static GameSetting Load()
    {
        MyDebug.Log(PlayerPrefs.GetString(Const.PREF_SETTINGS));
        var load = JsonUtility.FromJson<GameSetting>(PlayerPrefs.GetString(Const.PREF_SETTINGS));
        // A null result from FromJson yields a fresh default object. That object is not stored
        // until a setter calls Save.
        return load == null ? new GameSetting() : load;
    }
}
