// Stand-in for the maker's licence check AbWpfRegistration: it always refuses.
using AbFlexTrans;
using AbSettingsKeeper;

namespace AbWpfRegistration
{
    public static class AbWpfRegistration
    {
        /// <summary>Always false: no licence is granted here.</summary>
        public static bool NewlyRegistered => false;

        /// <summary>Always false (not registered), so the program closes.</summary>
        public static bool ShowRegistrationDialogIfNecessary(LanguageInfo language, SettingsKeeper sk, string affiliate, string appName)
        {
            AbSettings.G.log("Registration of " + appName + " refused (stand-in).");
            return false;
        }
    }
}
