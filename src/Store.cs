/// <summary>
/// The store an in-app purchase comes from, by the type the web API takes.
/// </summary>
public enum Store
{
    Android = 1
}
