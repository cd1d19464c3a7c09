using UnityEngine;

/// <summary>
/// The player's progress kept across runs in PlayerPrefs: loaded with LoadGameProgess and written
/// with SaveGameProgress.
/// </summary>
public class GameProgress
{
    const string PREF_LAST_LOGIN_TYPE = "LastLoginType";

    private static GameProgress _instance;

    /// <summary>
    /// How the player last logged in, a LoginType value; 0 when never.
    /// </summary>
    public int LastLoginType;

    public static GameProgress Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameProgress();
            }
            return _instance;
        }
    }

    public void LoadGameProgess()
    {
        LastLoginType = PlayerPrefs.GetInt(PREF_LAST_LOGIN_TYPE, 0);
    }

    public void SaveGameProgress()
    {
        PlayerPrefs.SetInt(PREF_LAST_LOGIN_TYPE, LastLoginType);
        PlayerPrefs.Save();
    }
}
