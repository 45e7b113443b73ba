using System.Reflection;

namespace KeyDepot
{
    /// <summary>
    /// Reaches the view model of the password entry form shown now: the static Instance of T.
    /// </summary>
    public static class PasswordEntryView
    {
        public static T DataContext<T>() where T : class
        {
            PropertyInfo instance = typeof(T).GetProperty("Instance", BindingFlags.Public | BindingFlags.Static);
            return instance == null ? null : instance.GetValue(null, null) as T;
        }
    }
}
