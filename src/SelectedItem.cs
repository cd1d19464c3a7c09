/*
 * Holds a slot's item id and shows its icon, also setting it as the button's normal sprite.
 */
using UnityEngine;

public class SelectedItem : MonoBehaviour
{
    public int Id;

    public void SetItem(int id, string spriteName)
    {
        Id = id;
        GetComponent<UISprite>().spriteName = spriteName;
        GetComponent<UISprite>().MakePixelPerfect();
        GetComponent<UIButton>().normalSprite = spriteName;
    }
}
