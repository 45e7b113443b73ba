using System.Linq;
using KeyDepot.CoreClasses;
using KeyDepot.ViewModel;
using Xunit;

// The PDF export (PrintViewModel) reads KeyDepot.Language, whose static constructor sets a WPF
// converter's default type: it cannot run without WPF, so only the tray search is tested here.
public class PdfAndTrayTests
{
    [Fact]
    public void TraySearchFindsEntriesByPartOfTheNameIgnoringCase()
    {
        var list = TestSafe.Fresh();
        foreach (var name in new[] { "GMail", "Savings", "Mailbox" })
            list.AddPasswordEntry(new PasswordEntry { password_id = name, name = name, passwordsalt = "salt" });
        var tray = new TrayPopupViewModel();
        tray.SearchByName("MAIL");
        Assert.Equal(new[] { "GMail", "Mailbox" }, tray.PasswordEntries.Select(x => x.name));
        tray.SearchByName("vin");
        Assert.Equal("Savings", Assert.Single(tray.PasswordEntries).name);
    }
}
