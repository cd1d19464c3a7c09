/*
 * Gold mine tower that shows gold income instead of firing bullets. ShootTarget reads the amount
 * from the first skill's NumOfMiniBomb. A positive amount plays the next coin animator in turn and
 * sets the attack flag; 0.6 seconds later it writes "+amount" to the text and to its first child's
 * TextMesh, then restarts the "goldtext" tween. A zero amount clears the attack flag.
 */
using UnityEngine;
using TowerDefense.Unit;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using TowerDefense.Data;


public class GoldMine : BaseTower
{
	public GameObject[] GoldMineCoin;
    public TextMesh goldText;

    private int count;

    /// <summary>
    /// Both renderers go on the Deco layer, and the child gets order 99, one below the text, so it
    /// draws behind it.
    /// </summary>
    public override void Awake()
    {
        goldText.GetComponent<MeshRenderer>().sortingLayerName = "Deco";
        goldText.GetComponent<MeshRenderer>().sortingOrder = 100;

        goldText.transform.GetChild(0).GetComponent<MeshRenderer>().sortingLayerName = "Deco";
        goldText.transform.GetChild(0).GetComponent<MeshRenderer>().sortingOrder = 99;
    }

    void Start()
	{
		count = 0;
    }

    protected override void ShowUpdateMenu()
    {
        MyUpdatePanelLayer = UpdatePanelPool.Instance.GetUpdatePanel(BasePanel.PanelType.UPDATE_GOLD_MINE);
        MyUpdatePanelLayer.GetComponent<UpdateGoldMinePanel>().CurrentTower = gameObject;
        MyUpdatePanelLayer.GetComponent<UpdateGoldMinePanel>().Init();

        MyUpdatePanelLayer.RealPosition = transform.position;
    }

    public override void ShootTarget(BulletData bulletData)
    {
        if (bulletData.Skills != null && bulletData.Skills.Length > 0)
        {
            if (bulletData.Skills[0].NumOfMiniBomb > 0)
            {
                GoldMineCoin[count].GetComponent<Animator>().Play("GoldMineCoin", -1, 0f);
                // The index wraps, so with three coins the plays go 0, 1, 2, 0.
                count = (count + 1) % GoldMineCoin.Length;

                gameObject.GetComponent<Animator>().SetBool("attack", true);

                DOTween.Sequence().AppendInterval(0.6f).AppendCallback(() =>
                {
                    goldText.text = "+" + bulletData.Skills[0].NumOfMiniBomb;
                    goldText.transform.GetChild(0).GetComponent<TextMesh>().text = "+" + bulletData.Skills[0].NumOfMiniBomb;

                    DOTween.Restart("goldtext");
                });
            }
            else
            {
                gameObject.GetComponent<Animator>().SetBool("attack", false);
            }
        }
    }
}
