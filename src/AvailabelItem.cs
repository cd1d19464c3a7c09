/*
 * Data holder for the minion type id that a selectable toggle stands for.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;

public class AvailabelItem : MonoBehaviour {

    public object itemData;

    public int itemType;

	void Start () {
		
	}

}
