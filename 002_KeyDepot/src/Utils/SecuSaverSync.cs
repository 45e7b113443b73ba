using KeyDepot.Model;

namespace KeyDepot.Utils
{
    /// <summary>
    /// Marks the open safe as changed, so the next sync sends its local changes.
    /// </summary>
    public static class SecuSaverSync
    {
        public static void SetHasChange()
        {
            MainList.Instance.MainObject._safeEntry.localChange = true;
        }
    }
}
