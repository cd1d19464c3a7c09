/*
 * Shows a two-class selection screen. Start wires each button to its class index and fills bar
 * sprites for four stats per class. Picking either class loads the Main scene, and Back returns to
 * Login.
 */
using UnityEngine;
using TowerDefense.Data;
using DG.Tweening;

public class ClassSelectScene : BaseScene
{
    public UIButton HumanBtn;
    public UIButton BeastBtn;
    public Transform[] PhysicAttack;
    public Transform[] MagicAttack;
    public Transform[] HP;
    public Transform[] MoveSpeed;
    string fillName = "selectclass_progresss_fill";
    // Use this for initialization
    protected override void Start ()
    {
        base.Start();
        EventDelegate.Add(HumanBtn.onClick, () => 
        {
            OnSelectClass(0);
        });
        EventDelegate.Add(BeastBtn.onClick, () => 
        {
            OnSelectClass(1);
        });
        SetAttribute(0, 1, 2, 3, 4);
        SetAttribute(1, 2, 4, 6, 8);
    }

    public void SetAttribute(int classId, int physicAttack, int magicAttack, int hp, int moveSpeed)
    {
        SetPoint(PhysicAttack[classId], physicAttack);
        SetPoint(MagicAttack[classId], magicAttack);
        SetPoint(HP[classId], hp);
        SetPoint(MoveSpeed[classId], moveSpeed);
    }

    /// <summary>
    /// Paints the first point children of grid with the fill sprite. The grid must hold at least
    /// point children or GetChild throws, and zero or a negative point changes nothing.
    /// </summary>
    void SetPoint(Transform grid, int point)
    {
        for (var i = 0; i < point; i++)
            grid.GetChild(i).GetComponent<UISprite>().spriteName = fillName;
    }

    void OnSelectClass(int classId)
    {
        ChangeScene("Main");
    }
    protected override void OnPressBack()
    {
        ChangeScene("Login");
    }
}
