/*
 * Exercises saving and loading the encrypted safe file through MainList, the SimpleAes field
 * cipher, and the refusal of unusable files by LoadPasswordSafe and KeyDepotImporter. Each test
 * starts from TestSafe.Fresh, so the safe is named Home with password secret1 in a new temporary
 * folder, where Home.akd is read from.
 */
using System.IO;
using KeyDepot.CoreClasses;
using KeyDepot.Importer;
using KeyDepot.Model;
using KeyDepot.Utils;
using Xunit;

public class SafeFileTests
{
    [Fact]
    public void SavedSafeLoadsBackUnderItsPasswordOnly()
    {
        var list = TestSafe.Fresh();
        list.AddCategoryEntry(new CategoryEntry { category_id = "c1", category_name = "Mail", safe_id = "s1" });
        list.AddPasswordEntry(new PasswordEntry { password_id = "p1", category_id = "c1", name = "Webmail", passwordsalt = "salt" });
        // The save has to succeed before anything can be loaded back from disk.
        Assert.True(list.SaveGlobalSafe(false));

        // A new MainObject empties the in-memory lists, so the asserts below can only pass if the
        // data came from the file.
        list.MainObject = new MainObject();
        Assert.True(list.LoadPasswordSafe());
        Assert.Equal("Mail", Assert.Single(list.GetCategoryList()).category_name);
        Assert.Equal("Webmail", Assert.Single(list.GetPasswordList()).name);

        // A failed open, then "Close KeyDepot" as App runs it: it saves only with a password left.
        list.SafePassword = "wrong".ToSecureString();
        // Whatever the closing step below does, the file must still open afterwards under secret1
        // and still hold Webmail.
        Assert.False(list.LoadPasswordSafe());
        if (list.SafePassword != null && list.ActiveSafeName != null)
        {
            list.SaveGlobalSafe(true);
        }
        list.SafePassword = "secret1".ToSecureString();
        Assert.True(list.LoadPasswordSafe());
        Assert.Equal("Webmail", Assert.Single(list.GetPasswordList()).name);
    }

    [Fact]
    public void EmptyOrCorruptSafeFileIsRefused()
    {
        var list = TestSafe.Fresh();
        File.WriteAllBytes(TestSafe.Folder + "Home.akd", new byte[0]);
        // An empty Home.akd is refused under the default password.
        Assert.False(list.LoadPasswordSafe());
        // A short file of arbitrary bytes is refused as well, even with the right password set.
        File.WriteAllBytes(TestSafe.Folder + "Home.akd", new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17 });
        list.SafePassword = "secret1".ToSecureString();
        Assert.False(list.LoadPasswordSafe());

        // A file that decrypts but holds no safe is refused, and its decrypted copy is gone.
        File.WriteAllText(TestSafe.Folder + "plain.xml", "not a safe");
        // EncryptFile makes a file that this password does decrypt, so the import failure below
        // comes from the content, not the key.
        Assert.True(FileEncryption.EncryptFile(TestSafe.Folder + "plain.xml", TestSafe.Folder + "old.akd", "secret1".ToSecureString()));
        Assert.False(new KeyDepotImporter(TestSafe.Folder + "old.akd").BeginImport("secret1".ToSecureString()));
        Assert.False(File.Exists(TestSafe.Folder + "NewSafeList.xml"));
    }

    [Fact]
    public void EntryFieldEncryptedBySimpleAesDecryptsOnlyWithItsKey()
    {
        TestSafe.Fresh();
        string cipher = SimpleAes.AesEncryption("hunter2", "salt-a");
        Assert.NotEqual("hunter2", cipher);
        Assert.Equal("hunter2", SimpleAes.AesDecryption(cipher, "salt-a"));
        // Only inequality is asserted, so an exception from decrypting with the other salt would
        // fail the test instead of passing it.
        Assert.NotEqual("hunter2", SimpleAes.AesDecryption(cipher, "salt-b"));
    }
}
