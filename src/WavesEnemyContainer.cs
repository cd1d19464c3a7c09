/*
 * Describes spawn waves in serializable form. A Wave has a start delay and a list of SubWaves, and
 * each SubWave is one batch giving unit spec, level, count, spawn and start delays, path and
 * position. The copy constructors build new SubWave objects, so editing a copied wave leaves the
 * source untouched. MapHelper turns a stored map path into world points, and the EnemyName enum
 * maps numeric unit types to names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SubWave
{
    public int specId;
    public int level;
    public int amount;
    public float spawnDelay;
    public float startDelay;
    public int pathId;
    public float x;
    public float y;

    /// <summary>
    /// Defaults describe one level-1 unit of spec 1 on path 0, spawned with a one-second gap and no
    /// start delay.
    /// </summary>
    public SubWave()
    {
        specId = 1;
        level = 1;
        amount = 1;
        spawnDelay = 1;
        startDelay = 0;
        pathId = 0;
        x = 0;
        y = 0;
    }

    public SubWave(SubWave subwave)
    {
        specId = subwave.specId;
        level = subwave.level;
        amount = subwave.amount;
        spawnDelay = subwave.spawnDelay;
        startDelay = subwave.startDelay;
        pathId = subwave.pathId;
        x = subwave.x;
        y = subwave.y;
    }
}

[System.Serializable]
public class Wave
{
    public float delay;
    public List<SubWave> subWaves;
    /// <summary>
    /// Kept out of serialization, so it is never saved with the wave data.
    /// </summary>
    [NonSerialized]
    public Vector2 scrollPosition;

    public Wave()
    {
        delay = 0;
        subWaves = new List<SubWave>();
    }

    public Wave(Wave wave)
    {
        delay = wave.delay;
        subWaves = new List<SubWave>();

        foreach (SubWave subwave in wave.subWaves)
        {
            subWaves.Add(new SubWave(subwave));
        }
    }
}

public static class MapHelper
{
	public static TowerDefense.Data.MapData mapData;

	/// <summary>
	/// mapData must be assigned first; points come from movePath[wayId].group[pathId] with z set to
	/// 0, and they are reversed in place when isRevertPath is true.
	/// </summary>
	public static List<Vector3> GetListPath(int wayId, int pathId, bool isRevertPath) {
		List<Vector3> ret = new List<Vector3>();
		TowerDefense.Data.PathData path =
			mapData.movePaths.movePath [wayId].group [pathId];
		for (int i = 0; i < path.points.Length; i++) {
			ret.Add (new Vector3 ((float)path.points [i].x, (float)path.points [i].y, 0));
		}
		if (isRevertPath)
			ret.Reverse ();
		return ret;
	}
}

public class WavesEnemyContainer : MonoBehaviour
{
    public const string EnemyDefaultTexturePath = "Assets/Sprites/UI/Enemies/";
    public List<Wave> waves;

    /// <summary>
    /// The values are not contiguous (39 is absent), so casting an unlisted number gives its digits
    /// rather than a name.
    /// </summary>
    public enum EnemyName
    {
        Dothrak = 35,
		Drogo = 36,	
		Bumblebee = 37,	
		Khalasar = 38,	
		Scorch = 40,		
		Pergo = 41,		
		Oznak = 42,		
		Cleon = 43,	

		GreatMaster = 44,
		IronMen = 45,	
		IronBorn = 46,	
		Longships = 47,	
		Merlings = 48,	
		Naval = 49,	
		KingRock = 50,	
		Shore = 51,	

		IceWolf = 52,	
		Frostfangs = 53,	
		Thenns = 54,
		MagNuk = 55,	
		Werewolves = 56,	

		BastardBoy = 57,	
		Headsman = 58,	
		MainShield = 59,	
		Ramsay = 60,	

		Falcon = 61,		
		ValeKnights = 62,	
		Valemen = 63,
		Arryns = 64,
		WingedKnight = 65		
    };
}
