namespace KeyDepot.Model
{
    /// <summary>
    /// State of the cloud synchronisation of the open safe.
    /// </summary>
    public enum CloudState
    {
        Inactive,
        Synchronizing,
        Synchronized,
        Failed
    }
}
