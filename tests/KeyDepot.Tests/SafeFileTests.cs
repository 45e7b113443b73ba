using System;
using System.IO;
using AbSettings;
using KeyDepot.CoreClasses;
using KeyDepot.Model;
using KeyDepot.Utils;
using Xunit;

public class SafeFileTests
{
    [Fact]
    public void SavedSafeLoadsBackUnderItsPassword()
    {
        string folder = Path.Combine(Path.GetTempPath(), "kd-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(folder);
        G.Sk.SetEntry("SafeFolderPath", folder);
        var list = MainList.Instance;
        list.MainObject = new MainObject();
        list.SafePassword = "secret1".ToSecureString();
        list.ActiveSafeName = "Home.akd";
        list.AddCategoryEntry(new CategoryEntry { category_id = "c1", category_name = "Mail" });
        Assert.True(list.SaveGlobalSafe(false));
        list.MainObject = new MainObject();
        Assert.True(list.LoadPasswordSafe());
        Assert.Single(list.GetCategoryList());
    }
}
