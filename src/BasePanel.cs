/*
 * Abstract base for UI panels that hover over a tower. Each frame it places itself at the screen
 * point of RealPosition and calls UpdatePanelPool's HideAll once CurrentTower is gone. Subclasses
 * implement Init and may override the upgrade-money check. ShowInfo and HideInfo drive a two-child
 * info box.
 */
using UnityEngine;

public abstract class BasePanel : MonoBehaviour
{

    public PanelType MyType;

    public enum PanelType
    {
        TOWER,
        UPDATE_GOLD_MINE,
        UPDATE_FLAG,
        SET_RALLY
    }

    public GameObject CurrentTower;
    public Transform TowerInfo;

    public abstract void Init();

    public virtual void CheckEnoughMoneyToUpgrade()
    {
    }

    protected void ShowInfo(string name, string desc)
    {
        // A null or empty description hides the box rather than showing a blank label.
        if (string.IsNullOrEmpty(desc))
        {
            TowerInfo.gameObject.SetActive(false);
            return;
        }
        else
        {
            TowerInfo.gameObject.SetActive(true);
        }
        // Child 0 and child 1 of TowerInfo must each carry a UILabel, for the name and the
        // description.
        TowerInfo.GetChild(0).GetComponent<UILabel>().text = name;
        TowerInfo.GetChild(1).GetComponent<UILabel>().text = desc;
    }

    protected void HideInfo()
    {
        TowerInfo.gameObject.SetActive(false);
    }

    private Vector3 _realPosition;
    public Vector3 RealPosition
    {
        get
        {
            return _realPosition;
        }
        set
        {
            // The setter lifts the stored point by 0.25 units, so assigning (1,2,0) makes the
            // getter return (1,2.25,0).
            _realPosition = value + Vector3.up * 0.25f;
        }
    }

    protected virtual void Update()
    {
        if (CurrentTower == null)
        {
            UpdatePanelPool.Instance.HideAll(null);
        }
        transform.position = Utils.ViewPortUnityToNguiCamera(RealPosition);
    }
}
