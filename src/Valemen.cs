/*
 * Soldier whose SpectralKnights skill stops it and tints it red; nothing in this class resets the
 * color.
 */
using TowerDefense.Data;
using UnityEngine;

public class Valemen : BaseSoldier
{
    protected override void Init()
    {

    }

    /// <summary>
    /// Stops and clears the walk flag, then applies each known skill in order.
    /// </summary>
    public override void PlaySkill(BulletData bulletData)
    {
        base.PlaySkill(bulletData);

        StopMove();
        _animator.SetBool("walk", false);

        if (null != bulletData.Skills && bulletData.Skills.Length > 0)
        {
            for (int i = 0; i < bulletData.Skills.Length; i++)
            {
                switch (bulletData.Skills[i].Name)
                {
                    case "SpectralKnights":
                        SetColor(Color.red);
                        break;
                }
            }
        }
    }
}
