using UnityEngine;

/// <summary>
/// Keeps a moving unit's draw order by its height on the map, as towers do: lower units draw in
/// front, e.g. y = 2.35 gives order -23 and y = -1.2 gives 12.
/// </summary>
public class UpdateZOrder : MonoBehaviour
{
    private Renderer _renderer;

    void Awake()
    {
        _renderer = GetComponent<Renderer>();
    }

    void LateUpdate()
    {
        if (_renderer != null)
        {
            _renderer.sortingOrder = -(int)(transform.position.y * 10f);
        }
    }
}
