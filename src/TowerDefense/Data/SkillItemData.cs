/*
 * Holds one skill item type and the quantity owned, read from a SmartFoxServer object. The
 * parameterless constructor leaves both values at zero.
 */
using TowerDefence.Interface;
using Sfs2X.Entities.Data;
using TowerDefence.Network;

namespace TowerDefense.Data
{
    public class SkillItemData : BaseData
    {
        public int itemType;
        public int quantity;

        public SkillItemData()
        {
        }

        public SkillItemData(ISFSObject objData)
            : base(objData)
        {
        }

        public override void FromSFFObject(ISFSObject obj)
        {
            itemType = obj.GetInt(ParamId.itemType);
            quantity = obj.GetInt(ParamId.itemQuantity);
        }
    }
}
