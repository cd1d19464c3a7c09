/*
 * Dispatches item use to per-item classes. The constructor walks every item id from
 * ItemTypeManager, parses that item's JSON attributes and creates its IBattleItem by reflection
 * from its class name. execute looks up both by item id and passes the attributes, position, owner
 * player and battle to that item.
 */
using Sfs2X.Entities.Data;
using System;
using System.Collections.Generic;
using tdpvp.entity;
using tdpvp.item;
using tdpvp.util;
using tdpvp.util.events;

namespace tdpvp.battle
{
    public class EventUseItem: BaseInternalEventHandler
    {
        /// <summary>
        /// This prefix is joined with className to form the full type name; for example, class name
        /// X resolves to tdpvp.item.X.
        /// </summary>
        private static string ITEM_PACKET_NAME = "tdpvp.item.";
        private Dictionary<int, IBattleItem> _itemClasses;
        private Dictionary<int, ISFSObject> _itemAttributes;

        public EventUseItem(BaseBattle battle)
            : base(battle)
        {
            _itemClasses = new Dictionary<int, IBattleItem>();
            _itemAttributes = new Dictionary<int, ISFSObject>();

            Dictionary<int, ItemType>.KeyCollection allItems = ItemTypeManager.instance.getAllItem();
            ItemType itemType;
            ISFSObject attributes;
            foreach (int id in allItems)
            {
                itemType = ItemTypeManager.instance.getItem(id);
                attributes = SFSObject.NewFromJsonData(itemType.attributes);
                // Each item's attributes are parsed once, and the same object is reused on every
                // use of that item.
                _itemAttributes.Add(id, attributes);

                // The class name must resolve through Type.GetType and the type needs a public
                // parameterless constructor, or construction throws.
                IBattleItem itemClass = (IBattleItem)Activator.CreateInstance(Type.GetType(ITEM_PACKET_NAME + itemType.className));
                _itemClasses.Add(id, itemClass);
            }
        }

        public override void execute(Event eve)
        {
            int itemType = (int)eve.getParams(EventCommandKey.ITEM_TYPE);
            ISFSObject attributes = _itemAttributes[itemType];
            Vector2 position = (Vector2)eve.getParams(EventCommandKey.POSITION);
            Player owner = (Player)eve.target;
            if (_itemClasses.ContainsKey(itemType))
            {
                _itemClasses[itemType].execute(attributes, position, owner, _battleExtesion);
            }
        }
    }
}
