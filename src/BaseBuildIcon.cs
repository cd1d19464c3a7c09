using UnityEngine;

/// <summary>An icon of the tower build and upgrade panels.</summary>
public class BaseBuildIcon : MonoBehaviour
{
}
