namespace TowerDefense.Data
{
    /// <summary>
    /// Shop item values of the web API, as plain numbers.
    /// </summary>
    public class ConfigData
    {
        /// <summary>
        /// Item types by productType (see ProductType).
        /// </summary>
        public static class ItemType
        {
            public const int HERO = (int)ProductType.Hero;
        }

        public static class ItemSubType
        {
            public const int BASIC = 1;
        }
    }
}
