/// <summary>
/// Shop values of the web API.
/// </summary>
public class ShopConfig
{
    /// <summary>
    /// Categories by productType (see ProductType).
    /// </summary>
    public enum CategoryType
    {
        HeroSoldier = (int)ProductType.Hero,
        Items = (int)ProductType.Item
    }

    public enum ItemType
    {
        NORMAL = 1
    }
}
