/// <summary>
/// Shop categories by the productType the web API takes.
/// </summary>
public enum ProductType
{
    Gem = 1,
    Hero = 2,
    Item = 3
}
