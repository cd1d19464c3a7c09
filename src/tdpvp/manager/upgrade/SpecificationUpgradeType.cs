/*
 * Serializable entry giving the value of one upgrade type at one level, together with an
 * attributes string.
 */
using Sfs2X.Entities.Data;
using System;

namespace tdpvp.manager.upgrade
{
    [Serializable]
    public class SpecificationUpgradeType
    {
        public int upgradeTypeSpecId;
        public int upgradeType;
        public int upgradeLevel;
        public int upgradeValue;
        public string attributes;

        public SpecificationUpgradeType()
        {
        }
    }
}
