/*
 * A component whose Start and Update are empty, so it adds no behaviour.
 */
using DG.Tweening;
using TowerDefense;
using UnityEngine;

public class NormalEnemy : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {

    }
}
