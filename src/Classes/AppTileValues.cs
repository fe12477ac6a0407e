namespace QuanoTro.Classes
{
    /// <summary>
    /// The four connection tiles; the number is the tile's LinkID, its launch target and its
    /// pinned tile key.
    /// </summary>
    public enum AppTileValues
    {
        WIFI = 1,
        NETWORK = 2,
        BLUETOOTH = 3,
        FLIGHTMODE = 4
    }
}
