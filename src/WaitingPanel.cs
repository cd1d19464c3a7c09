/*
 * Deactivates the panel delayTime seconds after each enable, using a coroutine started in
 * OnEnable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaitingPanel : MonoBehaviour {
    public int delayTime;

    void OnEnable()
    {
        StartCoroutine(IEAutoDisable());
    }

    IEnumerator IEAutoDisable(){
        yield return new WaitForSeconds(delayTime);
        gameObject.SetActive(false);
    }
}
