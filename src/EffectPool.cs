/*
 * Pools effect GameObjects by asset name so that a finished effect can be reused. GetEffect
 * returns the first inactive pooled instance, reactivated at full opacity. If none is free, it
 * instantiates a new one from the in-game assets, adds it to that name's list and parents it under
 * the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class EffectPool : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so the last pool to wake becomes the shared instance.
    /// </summary>
    public static EffectPool Instance;

    public Dictionary<string, List< GameObject>> ListEffects;

	// Use this for initialization
	void Awake () {
        Instance = this;
        ListEffects = new Dictionary<string, List<GameObject>>();
	}

    public GameObject GetEffect(string effectName)
    {
        if (ListEffects.ContainsKey(effectName))
        {
			foreach (GameObject item in ListEffects[effectName])
			{
				// An instance is reused only once it has been deactivated.
				if (!item.activeSelf)
				{
					item.SetActive(true);
					// Alpha is reset because a reused effect may have faded. Sprite renderers are
					// set to white and Spine skeletons to alpha 1.
					if (item.GetComponent<SpriteRenderer>() != null)
					{
					    item.GetComponent<SpriteRenderer>().color = Color.white;
					}
					else if (item.GetComponent<SkeletonAnimation>() != null)
					{
					    item.GetComponent<SkeletonAnimation>().skeleton.A = 1;
					}
					return item;
				}
			}
        }
		else
		{
            // The first request for a name creates an empty list, so the new instance below has a
            // list to go into.
            ListEffects.Add(effectName, new List<GameObject>());
		}

		GameObject go = Instantiate(ResourceManager.GetInGameAsset(effectName)) as GameObject;
        ListEffects[effectName].Add(go);
        go.transform.SetParent(transform);
		return go;
    }
}
