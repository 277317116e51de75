namespace Evdavex.Helpers
{
    /// <summary>
    /// State of the local evdavex proxy.
    /// </summary>
    public enum EvdavexState
    {
        Stopped,
        Running,
        Downloading
    }
}
