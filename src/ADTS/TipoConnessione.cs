namespace GALDARA.NetworkDrivesManager.ADTS
{
    /// <summary>
    /// Kind of a saved connection; only network drives are listed on the Current machine tab.
    /// </summary>
    public enum TipoConnessione
    {
        NetworkDrive
    }
}
