using AbCommons.Enums;
using AbSettings;
using KeyDepot.CoreClasses;
using KeyDepot.Utils;
using KeyDepot.ViewModel;
using Xunit;

// The main window's jobs on the paths that run without WPF. Search, category filter, delete and
// generate start by touching the form switcher, message boxes or WPF controls, so they are not run here.
public class MainWindowJobsTests
{
    [Fact]
    public void NewPasswordIsTakenOnlyWhenBothBoxesMatch()
    {
        TestSafe.Fresh();
        var enter = new EnterNewPasswordViewModel { NewPassword = "Tr0ub4dor&3".ToSecureString(), RepeatPassword = "Tr0ub4dor&4".ToSecureString() };
        Assert.False(enter.SaveActive);
        enter.RepeatPassword = "Tr0ub4dor&3".ToSecureString();
        Assert.True(enter.SaveActive);
    }

    [Fact]
    public void TrialEditionStopsAddingAtThirtyEntries()
    {
        LicenseTypeEnum before = G.LicenseType;
        try
        {
            var list = TestSafe.Fresh();
            for (int i = 0; i < 29; i++)
                list.AddPasswordEntry(new PasswordEntry { password_id = "p" + i, name = "e" + i });
            G.LicenseType = LicenseTypeEnum.Testversion;
            var oneLeft = new SecuListViewModel();
            Assert.True(oneLeft.ActivePasswordAdd);
            Assert.Equal(1, oneLeft.MaxPasswordTestversion);

            list.AddPasswordEntry(new PasswordEntry { password_id = "p29", name = "e29" });
            Assert.False(new SecuListViewModel().ActivePasswordAdd); // "new entry" opens the buy window

            G.LicenseType = LicenseTypeEnum.KeyDepotStarter;
            Assert.True(new SecuListViewModel().ActivePasswordAdd);
        }
        finally
        {
            G.LicenseType = before;
        }
    }
}
