namespace TowerDefense.Data
{
    /// <summary>
    /// Kiểu acc là từ bên trên nào
    /// </summary>
    public enum ThirdPartyAccType
    {
        /// <summary>
        /// Values start at 1, so 0 matches no account type.
        /// </summary>
        Device = 1,
        Facebook = 2,
        Google = 3,

    }
}
