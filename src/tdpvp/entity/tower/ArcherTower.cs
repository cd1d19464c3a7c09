/*
 * Archer tower class that inherits all of its behaviour from BaseTower.
 */
using UnityEngine;
using tdpvp.manager.tower;
using tdpvp.util;
using tdpvp.skill;
using tdpvp.manager.skill;
using tdpvp.util.events;
using tdpvp.manager.map;

namespace tdpvp.entity.tower
{
    public class ArcherTower : BaseTower
    {
    }
}
