using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using AbSettings;
using KeyDepot.Importer;
using KeyDepot.Model;
using KeyDepot.Utils;
using KeyDepot.ViewModel;
using KeyDepotRestInterface;
using Xunit;

/// <summary>The login window's jobs on their paths without WPF: create, open, import, restore.</summary>
[Collection("Server")]
public class LoginJobsTests
{
    /// <summary>Opens a safe as LoginCmd does: the listed file name, the password, then LoadPasswordSafe.</summary>
    private static bool Login(string listedName, string password)
    {
        // MainList.Instance is shared by all tests; a new MainObject keeps earlier entries from
        // showing up as loaded.
        MainList.Instance.MainObject = new MainObject();
        MainList.Instance.SafePassword = password.ToSecureString();
        // The listed name carries the .akd extension.
        MainList.Instance.ActiveSafeName = listedName;
        return MainList.Instance.LoadPasswordSafe();
    }

    [Fact]
    public void WizardSafeOpensUnderItsPasswordOnly()
    {
        TestSafe.Fresh();
        var login = new LoginScreenViewModel();
        // 1 is success; other results are ProvisioningResponse codes, as the cloud test below
        // shows.
        Assert.Equal(1, new CreateNewSafeViewModel { SafeName = "my_safe" }.CreateNewSafe("Tr0ub4dor&3".ToSecureString()));
        // SafeNames is refreshed only here, after the file exists.
        login.UpdateSafeNames();
        Assert.Equal("my_safe.akd", Assert.Single(login.SafeNames));

        // Differs only in the case of its first letter: the password is case-sensitive.
        Assert.False(Login("my_safe.akd", "tr0ub4dor&3"));
        Assert.True(Login("my_safe.akd", "Tr0ub4dor&3"));
        Assert.Equal("my_safe", MainList.Instance.MainObject._safeEntry.safeName);

        // A safe folder that cannot be made is reported, not taken for a created safe.
        File.WriteAllText(TestSafe.Folder + "a-file", "");
        // A path under a regular file, so the safe folder cannot be created.
        G.Sk.SetEntry("SafeFolderPath", TestSafe.Folder + "a-file" + Path.DirectorySeparatorChar);
        Assert.NotEqual(1, new CreateNewSafeViewModel { SafeName = "lost_safe" }.CreateNewSafe("Tr0ub4dor&3".ToSecureString()));
    }

    [Fact]
    public void WizardWithCloudOptionCreatesTheAccountOnceOnly()
    {
        TestSafe.Fresh();
        new LoginScreenViewModel();
        string mail = "ann" + Guid.NewGuid().ToString("N").Substring(0, 6) + "@example.org";
        Assert.Equal(1, new CreateNewSafeViewModel { SafeName = "cloudy", CloudUsername = mail }.CreateNewSafe("Tr0ub4dor&3".ToSecureString()));
        Assert.True(new KeyDepotClient().GetUserSalted(mail).success);
        Assert.True(Login("cloudy.akd", "Tr0ub4dor&3"));
        Assert.True(MainList.Instance.MainObject._safeEntry.cretedCloudUser);

        // A new empty folder: the only place the name still exists is the server, and the refusal
        // must write no safe file.
        TestSafe.Fresh();
        Assert.Equal((int)CreateNewSafeViewModel.ProvisioningResponse.UsernameAlreadyExists,
            new CreateNewSafeViewModel { SafeName = "other", CloudUsername = mail }.CreateNewSafe("Tr0ub4dor&3".ToSecureString()));
        Assert.False(File.Exists(TestSafe.Folder + "other.akd"));
    }

    /// <summary>A KeePass export with one group "Mail" holding two entries.</summary>
    private static string KeePassExport()
    {
        // Mail sits inside Root; only Mail holds entries, so one category is expected.
        string xml = TestSafe.Folder + "export.xml";
        File.WriteAllText(xml, "<KeePassFile><Meta><Generator>KeePass</Generator></Meta><Root><Group><Name>Root</Name><Group><Name>Mail</Name>"
            + "<Entry><String><Key>Title</Key><Value>Webmail</Value></String><String><Key>UserName</Key><Value>ann</Value></String><String><Key>Password</Key><Value>pw-one</Value></String></Entry>"
            + "<Entry><String><Key>Title</Key><Value>Forum</Value></String><String><Key>Password</Key><Value>pw-two</Value></String><String><Key>URL</Key><Value>https://forum.test</Value></String></Entry>"
            + "</Group></Group></Root></KeePassFile>");
        return xml;
    }

    [Fact]
    public void KeePassGroupWithTwoEntriesBecomesACategoryWithTwoEntries()
    {
        TestSafe.Fresh();
        var login = new LoginScreenViewModel();
        string xml = KeePassExport();
        var importer = new KeePassImporter(xml);
        Assert.True(importer.CheckFileStructure());
        Assert.True(importer.CreateNewSafeAndImportOldEntries("kp-secret".ToSecureString()));

        Assert.True(Login(Assert.Single(login.SafeNames), "kp-secret"));
        var category = Assert.Single(MainList.Instance.GetCategoryList());
        Assert.Equal("KeePass_Mail", category.category_name);
        // Sorted by name, entries[0] is Forum and entries[1] is Webmail.
        var entries = MainList.Instance.GetPasswordList().OrderBy(e => e.name).ToList();
        Assert.Equal(new[] { "Forum", "Webmail" }, entries.Select(e => e.name));
        Assert.All(entries, e => Assert.Equal(category.category_id, e.category_id));
        // Fields are stored encrypted with the entry's own passwordsalt; the KeePass URL lands in
        // domain.
        Assert.Equal("pw-two", SimpleAes.AesDecryption(entries[0].password, entries[0].passwordsalt));
        Assert.Equal("https://forum.test", SimpleAes.AesDecryption(entries[0].domain, entries[0].passwordsalt));
        Assert.Equal("pw-one", SimpleAes.AesDecryption(entries[1].password, entries[1].passwordsalt));
        Assert.Equal("ann", SimpleAes.AesDecryption(entries[1].username, entries[1].passwordsalt));

        // Imported again: the next free name, holding only this import's entries.
        Assert.True(new KeePassImporter(xml).CreateNewSafeAndImportOldEntries("kp-secret".ToSecureString()));
        // The second import takes the next free name and must hold only its own two entries, none
        // from the first.
        Assert.True(Login("KeePasssImport0.akd", "kp-secret"));
        Assert.Equal(2, MainList.Instance.GetPasswordList().Count);
        Assert.Single(MainList.Instance.GetCategoryList());
    }

    [Fact]
    public void KeePassImportedSafeGetsItsCloudAccount()
    {
        TestSafe.Fresh();
        var login = new LoginScreenViewModel();
        Assert.True(new KeePassImporter(KeePassExport()).CreateNewSafeAndImportOldEntries("kp-secret".ToSecureString()));
        Assert.True(Login(Assert.Single(login.SafeNames), "kp-secret"));

        // The cloud manager's "create account"; after the server's answer it turns to WPF (not loaded here).
        string mail = "kp" + Guid.NewGuid().ToString("N").Substring(0, 6) + "@example.org";
        // Record.Exception swallows the WPF failure after the server's answer; the check below is
        // on the server's state.
        Record.Exception(() => new CloudManagerEntryViewModel { CloudUsername = mail }.CreateCloudUser.Execute(null));
        var salted = new KeyDepotClient().GetUserSalted(mail);
        Assert.True(salted.success);
        // The cloud account takes the safe's user_id.
        Assert.Equal(MainList.Instance.MainObject._userEntry.user_id, salted.user_information.user_id);
    }

    // The old DalraDex scheme: the password hash chains SHA-1 over its characters; fields are AES-CBC with a derived key.
    private static string DalraHash(string password)
    {
        // Each step hashes the next character followed by the hash so far: for "ab", h1 =
        // Base64(SHA1("a")), then Base64(SHA1("b" + h1)). An empty password gives "".
        string hash = "";
        foreach (char c in password)
            hash = Convert.ToBase64String(SHA1.HashData(Encoding.UTF8.GetBytes(c + hash)));
        return hash;
    }

    private static string DalraEncrypt(string text, string hash)
    {
#pragma warning disable SYSLIB0041
        // PasswordDeriveBytes is obsolete, hence the suppressed warning. The salt is the UTF-8 of
        // that literal text; two SHA-1 iterations give a 32-byte AES-256 key.
        byte[] key = new PasswordDeriveBytes(hash, Encoding.UTF8.GetBytes("Encoding.UTF8.GetBytes(salt)"), "SHA1", 2).GetBytes(32);
#pragma warning restore SYSLIB0041
        using var aes = Aes.Create();
        // The byte count, not text.Length, since non-ASCII text has more bytes than chars. The IV
        // text is 16 ASCII bytes, one AES block; Aes.Create defaults to CBC with PKCS7 padding.
        return Convert.ToBase64String(aes.CreateEncryptor(key, Encoding.UTF8.GetBytes("OFRna73m*aze01xY")).TransformFinalBlock(Encoding.UTF8.GetBytes(text), 0, Encoding.UTF8.GetByteCount(text)));
    }

    [Fact]
    public void DalraDexSafeImportsUnderItsPasswordOnly()
    {
        TestSafe.Fresh();
        var login = new LoginScreenViewModel();
        string aps = TestSafe.Folder + "old.aps", hash = DalraHash("old-pass");
        // 20 × 13 = 260 characters, so the comment spans many AES blocks.
        string longComment = string.Concat(Enumerable.Repeat("a note line; ", 20));
        using (var db = new SQLiteConnection("Data Source=" + aps))
        {
            db.Open();
            void Run(string sql, params object[] values)
            {
                using var cmd = new SQLiteCommand(sql, db);
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
                cmd.ExecuteNonQuery();
            }
            Run("CREATE TABLE safe (name TEXT, cloudusername TEXT, password TEXT)");
            Run("CREATE TABLE pwdata (id TEXT, password TEXT, title TEXT, comment TEXT, uriid TEXT, userid TEXT, categoryid TEXT)");
            Run("CREATE TABLE uri (id TEXT, address TEXT)");
            Run("CREATE TABLE user (id TEXT, name TEXT)");
            Run("CREATE TABLE pwcategory (id TEXT, title TEXT)");
            // The safe row holds the chained hash, which CheckPasswordForSafe checks the typed
            // password against.
            Run("INSERT INTO safe VALUES (@p0, @p1, @p2)", "oldsafe", "", hash);
            Run("INSERT INTO uri VALUES (@p0, @p1)", "u1", DalraEncrypt("bank.test", hash));
            Run("INSERT INTO user VALUES (@p0, @p1)", "n1", DalraEncrypt("bob", hash));
            Run("INSERT INTO pwcategory VALUES (@p0, @p1)", "c1", DalraEncrypt("Money", hash));
            // pwdata points at uri, user and pwcategory rows by their ids.
            Run("INSERT INTO pwdata VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)", "1", DalraEncrypt("b4nk", hash), DalraEncrypt("Bank", hash), DalraEncrypt(longComment, hash), "u1", "n1", "c1");
        }
        // Releases pooled connections so no open handle on the file outlives this block.
        SQLiteConnection.ClearAllPools();

        Assert.False(new DalraDexOldImporter(aps, "wrong".ToSecureString()).CheckPasswordForSafe());
        var importer = new DalraDexOldImporter(aps, "old-pass".ToSecureString());
        Assert.True(importer.CheckPasswordForSafe());
        Assert.True(importer.CreateNewSafeAndImportOldEntries());
        // The new file is named after the old safe's name column.
        Assert.Equal("oldsafe.akd", G.Sk.GetValue("LastActiveSafeName", null));

        Assert.True(Login(Assert.Single(login.SafeNames), "old-pass"));
        Assert.Equal("Money", Assert.Single(MainList.Instance.GetCategoryList()).category_name);
        var entry = Assert.Single(MainList.Instance.GetPasswordList());
        Assert.Equal("Bank", entry.name);
        Assert.Equal("b4nk", SimpleAes.AesDecryption(entry.password, entry.passwordsalt));
        Assert.Equal("bob", SimpleAes.AesDecryption(entry.username, entry.passwordsalt));
        Assert.Equal("bank.test", SimpleAes.AesDecryption(entry.domain, entry.passwordsalt));
        Assert.Equal(longComment, SimpleAes.AesDecryption(entry.comment, entry.passwordsalt));
    }

    [Fact]
    public void EmptiedSafeIsRestoredFromItsNewestBackup()
    {
        var list = TestSafe.Fresh();
        list.AddPasswordEntry(new KeyDepot.CoreClasses.PasswordEntry { password_id = "p1", name = "Webmail", passwordsalt = "salt" });
        Assert.True(list.SaveGlobalSafe(true));
        // The daily zip is written on a pool thread.
        string backupFolder = list.BackupFolderPath + "Home";
        // Waits up to 10 seconds for exactly one zip after the single save.
        Assert.True(SpinWait.SpinUntil(() => Directory.Exists(backupFolder) && Directory.GetFiles(backupFolder, "*.zip").Length == 1, 10000));

        File.WriteAllBytes(TestSafe.Folder + "Home.akd", new byte[0]);
        Assert.False(Login("Home.akd", "secret1"));
        // A backup that is not there leaves the current safe file in place.
        Assert.False(new FileBackupManager().RestoreBackup("missing.zip"));
        // A failed restore must leave the current safe file, empty as it is.
        Assert.True(File.Exists(TestSafe.Folder + "Home.akd"));
        // As LoginCmd: the newest zip in Backup/<safe name>, restored by its file name.
        FileInfo newest = new DirectoryInfo(backupFolder).GetFiles("*.zip").Aggregate((x, c) => x.CreationTime > c.CreationTime ? x : c);
        Assert.True(new FileBackupManager().RestoreBackup(newest.Name));
        Assert.True(Login("Home.akd", "secret1"));
        Assert.Equal("Webmail", Assert.Single(MainList.Instance.GetPasswordList()).name);
    }
}
