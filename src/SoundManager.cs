/*
 * Plays background music and sound effects. Asset names come from the constant table and clips are
 * fetched from the sound asset bundle. Awake gives the object one looping BGM source, one extra
 * source and sixteen effect channels. Effect requests go into a de-duplicated list that Update
 * drains one per frame, newest first, onto the first idle channel; a request that finds every
 * channel busy is dropped. Mute flags come from GameSetting through UpdateSoundSetting, and Update
 * copies the BGM volume from GameSetting every frame, which is how StopBgm's fade reaches the
 * source.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;

/// <summary>
/// SoundConst クラスは、効果音またはBGMの名前（AssetBundle内のアセット名）の定義をまとめたもの。
/// </summary>
public static class SoundConst
{
    // Music
    public static string MUSIC = "Music_BG";

    // UI
    public static string UI_BUTTON_CLICK = "Sound_GUIButtonCommon";
	public static string UI_QUEST_COMPLETED = "Sound_QuestCompleted";
	public static string UI_QUEST_FAILED = "Sound_QuestFailed";
	public static string UI_OPEN_UPDATE_PANEL = "Sound_GUIOpenTowerMenu";
	public static string UI_NEW_WAVE = "Sound_WaveIncoming";
	public static string UI_INAPP_CASH = "inapp_cash";

    // TOWER
	public static string TOWER_BUILDING  = "Sound_TowerBuilding";
	public static string TOWER_DESTROY  = "Sound_TowerDestroy";
	public static string TOWER_OPEN_DOOR  = "Sound_TowerOpenDoor";
	public static string TOWER_SELL  = "Sound_TowerSell";
	public static string TOWER_UPGRADE  = "Sound_TowerUpgrade";
	/// <summary>
	/// A property, so each read builds a new name. Random.Range with int arguments excludes the
	/// upper bound, so the suffix is 1 or 2, giving for example "Archer_shot2".
	/// </summary>
	public static string TOWER_ARCHER_SHOOT {
        get { return "Archer_shot" + UnityEngine.Random.Range (1, 3); }
	}
	/// <summary>
	/// Same random pick as the shot sound: the suffix is 1 or 2 on each read.
	/// </summary>
	public static string TOWER_ARCHER_HIT {
		get { return "Archer_hit" + UnityEngine.Random.Range (1, 3); }
	}
	public static string TOWER_BUSARROW_HIT  = "BustArrows_hit";
	public static string TOWER_SLUMBER_HIT  = "SlumberArrows_hit";
	public static string TOWER_CRIMSON_SHOT  = "Crimson_shot";
	public static string TOWER_CRIMSON_HIT  = "Crimson_instakill";
	public static string TOWER_HUNTER_MARK_SHOT  = "Hunter's mark_shot";
	public static string TOWER_HUNTER_MARK_HIT  = "Hunter's mark_hit";
	public static string TOWER_WRATH_OF_THE_FOREST_HIT  = "Wrathoftheforest_hit";
	public static string TOWER_BARRAGE_SHOT  = "Barrage_shot";
	public static string TOWER_FALCONER  = "Falconer_up";
	public static string TOWER_SOLDIER_FIGHTING1  = "SoldiersFighting_1";
	public static string TOWER_SOLDIER_FIGHTING2  = "SoldiersFighting_2";
	public static string TOWER_DOUBLE_DAGGERS  = "DoubleDaggers_atk";
	public static string TOWER_BLADE_MAIL  = "BladeMail_atk";
	public static string TOWER_THROWING_AXE  = "ThrowingAxes_atk";
	public static string TOWER_WHIRLWIND_ATTACK  = "ThrowingAxes_atk";
	public static string TOWER_SNEAK_ATTACK  = "SneakAttack";
	public static string TOWER_PICKPOCKET  = "Pickpocket";
	public static string TOWER_HOLY_GRAIL  = "HolyGrail_atk";
	public static string TOWER_ARTERIAL_STRIKE  = "ArterialStrike_atk";
	public static string TOWER_MAGE  = "Mage_atk";
	public static string TOWER_ADEPT  = "ADept_atk";
	public static string TOWER_DEATHRAY  = "Deathray_atk";
	public static string TOWER_TELEPORT  = "Teleport_atk";
	public static string TOWER_TOTEM_WEAKNESS  = "Totem_atk";
	public static string TOWER_TOTEM_SPIRIT  = "Totem_atk";
	public static string TOWER_TWISTER  = "Twister_move";
	public static string TOWER_CRITICAL_MASS  = "CriticalMass_explore";
	public static string TOWER_ELDRITCH_DOOM  = "Sound_EnemyExplode";
	public static string TOWER_SUMMON_WOLF  = "Summonwoft_atk";
	
	public static string TOWER_BOMBARD_SHOT  = "Bombard_shot";
	public static string TOWER_BOMBARD_EXPLOSION  = "Bombard_explosion";
	public static string TOWER_STONE_CIRCLE_SHOT  = "StoneCircle_shot";
	public static string TOWER_STONE_CIRCLE_EXPLOSION  = "StoneCircle_explosion";
	public static string TOWER_MORTAR_SHOT  = "Mortar_shot";
	public static string TOWER_MORTAR_HIT  = "Mortar_hit";
	public static string TOWER_WASTE_DISPOSAL  = "Wastedisposal_atk";
	public static string TOWER_BARREL_SHOT  = "Barrel_shot";
	public static string TOWER_FURNACE_BLAST  = "Manofstone_atk";
	public static string TOWER_FURNACE_BLAST_EXPLOSION  = "Furnaceblast_explore";
	public static string TOWER_FIERY_NUT_EXPLOSION  = "Fierynut_explotion";
	public static string TOWER_SYLYAN_CURSE  = "SylyanCurse_atk";

    // ENEMY
    public static string ENEMY_BEE_MOVE  = "Bee_move";
	public static string ENEMY_HAMMER_SMASH  = "HammerSmash_atk";
	/// <summary>
	/// Evaluated on every read, with a suffix of 1 or 2.
	/// </summary>
	public static string ENEMY_WOLF_ATTACK  { 
		get { return "WolfAttack" + UnityEngine.Random.Range(1, 3); }
	} 
	public static string ENEMY_CHEW_AND_SWALLOW  = "chew and swallow";
	public static string ENEMY_FROZEN_STOMPING  = "Frozen stomping";
	public static string ENEMY_MIRAGE  = "Mirage";
	public static string ENEMY_ARCANE_STORM  = "ArcaneStorm";
	public static string ENEMY_WEREWOLF_TRANSFORM  = "Werewolf_transformation";
	public static string ENEMY_BLOOD_RAIN  = "BloodDrain";
	public static string ENEMY_DEATH_AURA  = "DeathAura";
	/// <summary>
	/// Range(1, 5) yields 1 to 4, so each read names one of four variants.
	/// </summary>
	public static string ENEMY_DEAD  { 
		get { return "Sound_HumanDead" + UnityEngine.Random.Range(1, 5); }
	} 

    // HERO
	public static string HERO_COURAGE  = "JorahMormont_Courage";
	public static string HERO_RETRIBUTION  = "Jorah Mormont_Retribution";
	public static string HERO_FLURRY  = "Daario_Flurry";
	public static string HERO_TORNADO  = "Daario_Tornado";
	public static string HERO_RAY_SACRIFICE  = "Oracle_RaySacrifice";
	public static string HERO_VOODOO_MAGIC  = "Oracle_Voodoomagic";
	public static string HERO_RUM_AND_BANG  = "BalonGreyjoy_RumandBang";
	public static string HERO_RELEASE_THE_KRAKEN  = "BalonGreyjoy_Releasethekraken";
	public static string HERO_MULTI_SHOOT  = "Ygritte_MultiShot";
	public static string HERO_SHADOW_DODGE  = "Arya_ShadowDodge";
	public static string HERO_SHADOW_DANCE_CAST  = "Arya_ShadowDance_cast";
	public static string HERO_SHADOW_DANCE_HIT  = "Arya_ShadowDance_hit";
	public static string HERO_HOLY_LIGHT  = "Melisandre_Holylight";
	public static string HERO_MELISANDRE_BUFF  = "Melisandre_Buff";
	public static string HERO_ROOTSPIKES  = "TicketOak_Rootspikes";
	public static string HERO_BRANCH_BALL  = "TicketOak_Branchball";
	public static string HERO_NATURE_WRATH  = "TicketOak_Nature'sWrath";
	public static string HERO_DRAGON_CONFIRM  = "Dragon_confirm";
	public static string HERO_BLAZING_BREATH  = "Meleys_Blazingbreath";
	public static string HERO_FEAST  = "Meleys_Feast";
	public static string HERO_FIERY_MIST  = "Meleys_FieryMist";
	public static string HERO_WILDFIRE_BARRAGE_SHOT = "Meleys_Wildfirebarrage_shot";
	public static string HERO_WILDFIRE_BARRAGE_HIT =  "Meleys_Wildfirebarrage_explode";
	public static string HERO_DRAGON_DEAD =  "Meleys_death";
	public static string HERO_SPINE_RAIN  = "Tessarion_SpineRain";
	public static string HERO_BONE_GOLEM  = "Tessarion_BoneGolem";
	public static string HERO_PLAGUE_CARRIER  = "Tessarion_PlagueCarrier";
	public static string HERO_DISEASE_NOVA  = "Tessarion_DiseaseNova";
}

/// <summary>
/// Scene-wide player that other code reaches through Instance. Awake sets Instance, so the player
/// is usable only after this object's Awake has run.
/// </summary>
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Number of effect channels, and so the most effects that can sound at once; a request
    /// arriving while all 16 are playing is discarded.
    /// </summary>
    private const int cNumChannel = 16;

    /// Singleton pattern
    public static SoundManager Instance;

    private AudioSource bgmSource;
    private AudioSource oneShotSource; // 単独再生用のChannel

    /// <summary>
    /// Channels are scanned in index order, so the lowest idle index gets the next effect.
    /// </summary>
    private AudioSource[] seSources = new AudioSource[cNumChannel];

    /// <summary>
    /// Pending effect names. PlaySe keeps each name at most once and Update takes from the end, so
    /// the list behaves as a stack.
    /// </summary>
    private List<string> seRequestQueue = new List<string>(); 


    /// <summary>
    /// Creates all AudioSources on this GameObject, so they share its lifetime. The BGM source
    /// loops and the effect channels do not.
    /// </summary>
    private void Awake()
    {
        // Whichever SoundManager wakes last becomes the shared instance.
        Instance = this;

        bgmSource = gameObject.AddComponent<AudioSource>();
        bgmSource.volume = 1.0f;
        bgmSource.loop = true;

        oneShotSource = gameObject.AddComponent<AudioSource>();
        oneShotSource.volume = 1.0f;

        // SE用のAudioSource準備
        for (int i = 0; i < seSources.Length; i++)
        {
            seSources[i] = gameObject.AddComponent<AudioSource>();
            seSources[i].volume = 1.0f;
        }
    }

    /// <summary>
    /// Applies the saved mute settings after all objects have woken, which also starts MUSIC when
    /// no CampaignScene instance exists.
    /// </summary>
    private void Start()
    {
        bool mute = GameSetting.Instance.IsMusicMute;
        UpdateSoundSetting();
    }


    /// <summary>
    /// Re-reads the mute flags and should be called after they change in GameSetting. While music
    /// is unmuted and there is no CampaignScene instance, it requests MUSIC; PlayBgm ignores the
    /// request if that clip is already assigned. The effect channels and the extra source share the
    /// SFX flag.
    /// </summary>
    public void UpdateSoundSetting()
    {
        bgmSource.mute = GameSetting.Instance.IsMusicMute;
        if (!GameSetting.Instance.IsMusicMute)
        {
            if (CampaignScene.Instance == null)
            {
                Instance.PlayBgm (SoundConst.MUSIC);
            }
        }

        foreach (var se in seSources)
        {
            se.mute = GameSetting.Instance.IsSfxMute;
        }

        oneShotSource.mute = GameSetting.Instance.IsSfxMute;
    }

    private void Update ()
    {
        // Copying the volume every frame lets a tween on GameSetting.bgm, as in StopBgm, fade the
        // music without touching the source directly.
        bgmSource.volume = GameSetting.Instance.bgm;

        // Only one request plays per frame, and it is the most recently added. With pending [A, B,
        // C], C plays now, B next frame and A the frame after.
        var queueLength = seRequestQueue.Count;
        if (0 < queueLength)
        {
            var seReq = seRequestQueue[queueLength - 1];
            seRequestQueue.RemoveAt(queueLength - 1);
            playSeImpl(seReq);
        }
    }

    /// <summary>
    /// Assigns the clip to the first channel that is not playing and stops there. If all sixteen
    /// are busy the name is lost, because Update has already removed it.
    /// </summary>
    private void playSeImpl (string name)
    {
        for (int i = 0; i < seSources.Length; i++)
        {
            if (!seSources[i].isPlaying)
            {
                // The new clip replaces whatever the idle channel held, so a finished channel
                // keeps its old clip until it is reused.
                seSources[i].clip = TWAssetBundleManager.instance.GetAsset<AudioClip>(TWAssetBundleManager.SOUND_BUNDLE, name);
                seSources[i].Play();
                break;
            }
        }
    }


    /// <summary>
    /// BGMを再生する。
    /// </summary>
    public void PlayBgm (string name)
    {
        // Returns early for calls that arrive before Awake has created the source.
        if (bgmSource == null)
        {
            return;
        }

        var load = TWAssetBundleManager.instance.GetAsset<AudioClip>(TWAssetBundleManager.SOUND_BUNDLE, name);
        // If this clip is already assigned, it returns without restarting the track; this also
        // makes repeated UpdateSoundSetting calls harmless.
        if (bgmSource.clip == load)
        {
            return;
        }

        // Stops the source before swapping the clip, so the new track starts from the beginning.
        bgmSource.Stop();
        bgmSource.clip = TWAssetBundleManager.instance.GetAsset<AudioClip>(TWAssetBundleManager.SOUND_BUNDLE, name);
        bgmSource.Play();
    }

    /// <summary>
    /// BGMを終了する。
    /// </summary>
    public void StopBgm (float fadeTime = 0)
    {
        // Fades by tweening the shared GameSetting.bgm value to 0 over fadeTime seconds, and
        // Update copies that value into the source each frame. On completion the track is stopped
        // and its clip cleared, and bgm is set back to 1 so the next PlayBgm is audible. While the
        // fade runs, anything else reading bgm sees the falling value.
        DOTween.To(() => GameSetting.Instance.bgm, (float x) => GameSetting.Instance.bgm = x, 0, fadeTime).OnComplete(() => 
        {
            bgmSource.Stop();
            bgmSource.clip = null;

            //復活
            GameSetting.Instance.bgm = 1.0f;
        });
    }


    /// <summary>
    /// SEを再生要請する。情報は保持される。
    /// </summary>
    public void PlaySe(string name, bool isSinglePlay = false)
    {
        // With isSinglePlay, a name already sounding on any channel is ignored, so repeated calls
        // do not stack the same clip. The check matches only when the loaded clip's name equals
        // the requested asset name.
        if(isSinglePlay && SoundManager.Instance.CheckClipIsPlaying(name)){ return; }
        // A name already pending is not added again, so several requests for the same effect
        // within one frame produce one playback.
        if (!seRequestQueue.Contains(name))
        {
            seRequestQueue.Add(name);
        }
    }

    /// <summary>
    /// 単独で鳴るSEを再生要請する
    /// </summary>
    public void PlayOneShotSe(string name)
    {
        // Routes through PlaySe with the single-play check, so the effect goes to the shared
        // effect channels like any other.
        PlaySe(name, true);
    }

    /// <summary>
    /// 全てのSEの終了要請を行う
    /// </summary>
    public void StopSe ()
    {
        // Pending requests are dropped first, so Update cannot start a sound on the next frame.
        ClearAllSeRequest();

        for (int i = 0; i < seSources.Length; i++)
        {
            seSources[i].Stop();
            seSources[i].clip = null;
        }
    }

    /// <summary>
    /// Stops every channel playing that name, not just the first, and cancels the pending request.
    /// Because PlaySe keeps names unique, a single Remove is enough.
    /// </summary>
    public void StopSe(string seName)
    {
        for (int i = 0; i < seSources.Length; i++)
        {
            if(seSources[i].clip != null)
            {
                if(seSources[i].isPlaying && seSources[i].clip.name.Equals(seName)){
                    seSources[i].Stop();
                    seSources[i].clip = null;
                }
            }
        }
        seRequestQueue.Remove(seName);
    }

    /// <summary>
    /// Returns true if any channel is playing a clip with this name. Channels still holding a
    /// finished clip do not count, because isPlaying is checked as well.
    /// </summary>
    public bool CheckClipIsPlaying(string clipName)
    {
        for (int i = 0; i < seSources.Length; i++)
        {
            if(seSources[i].clip != null)
            {
                if(seSources[i].isPlaying && seSources[i].clip.name.Equals(clipName)){
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Cancels pending requests only; sounds already playing continue.
    /// </summary>
    public void ClearAllSeRequest()
    {
        seRequestQueue.Clear();
    }
}
