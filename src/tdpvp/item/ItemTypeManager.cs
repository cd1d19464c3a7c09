using System.Collections.Generic;

namespace tdpvp.item
{
    /// <summary>
    /// The item types of the game tables, by id; a type names its battle class in tdpvp.item and
    /// its attributes as JSON.
    /// </summary>
    public class ItemTypeManager : BaseManager
    {
        public static ItemTypeManager instance = new ItemTypeManager();

        private Dictionary<int, ItemType> _items = new Dictionary<int, ItemType>();

        public override void SetDataFromJson(string key, string jsonData)
        {
            _items = CreateDataFromJson<ItemType>(key, jsonData);
        }

        public Dictionary<int, ItemType>.KeyCollection getAllItem()
        {
            return _items.Keys;
        }

        /// <summary>
        /// Null for an unknown id.
        /// </summary>
        public ItemType getItem(int itemType)
        {
            ItemType item;
            _items.TryGetValue(itemType, out item);
            return item;
        }
    }
}
