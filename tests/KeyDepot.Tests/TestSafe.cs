using System;
using System.IO;
using System.Runtime.CompilerServices;
using AbSettings;
using KeyDepot.Model;
using KeyDepot.Utils;
using Xunit;

// MainList and the settings store are process-wide, as in the program: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Points the program's safe and backup folders at a new temporary folder and empties the one MainList.</summary>
public static class TestSafe
{
    /// <summary>The program's settings store and log go to a temporary folder, not the user's own.</summary>
    [ModuleInitializer]
    internal static void KeepSettingsApart() =>
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "kd-config-" + Guid.NewGuid().ToString("N")));

    public static string Folder { get; private set; }

    public static MainList Fresh(string safeName = "Home", string password = "secret1")
    {
        Folder = Path.Combine(Path.GetTempPath(), "kd-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(Folder);
        G.Sk.SetEntry("SafeFolderPath", Folder);
        G.Sk.SetEntry("BackupFolderPath", Folder + "Backup" + Path.DirectorySeparatorChar);
        MainList list = MainList.Instance;
        list.MainObject = new MainObject();
        list.SafePassword = password.ToSecureString();
        list.ActiveSafeName = safeName;
        return list;
    }
}
