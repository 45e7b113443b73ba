using System;
using System.Linq;
using KeyDepot.Cloud;
using KeyDepot.CoreClasses;
using KeyDepot.Model;
using KeyDepot.Utils;
using KeyDepotRestInterface;
using KeyDepotRestInterface.CoreClasses;
using Xunit;
using PasswordEntry = KeyDepot.CoreClasses.PasswordEntry;
using CategoryEntry = KeyDepot.CoreClasses.CategoryEntry;

// Cloud jobs against the server stand-in. CloudManager.SynchronizeSafe hands its list changes to the WPF
// dispatcher (no branch without an Application), so it, SyncSafeNow and the cloud login's merge cannot run
// here: the sending side runs through CloudManager.SendLocalChangesToTheServer / DeleteUser, the receiving
// side through the cloud login's own steps (GetUserSalted, salted hash, DoLogin) as CloudManager sends them.
[Collection("Server")]
public class CloudJobsTests
{
    const string Password = "secret1";

    // A safe with its cloud account, made as the safe wizard makes it: the HMAC of the safe password with a new salt.
    static MainList CloudSafe(string user)
    {
        MainList list = TestSafe.Fresh("Home", Password);
        var u = list.MainObject._userEntry;
        var s = list.MainObject._safeEntry;
        u.user_id = Guid.NewGuid().ToString("N");
        u.username = user;
        u.salt = SecurityUtil.GetSalt(6);
        u.password = SecurityUtil.HashItWithHMACSHA256(Password, u.salt);
        s.safe_id = Guid.NewGuid().ToString("N");
        s.safeName = "Home";
        s.version = 1;
        s.cretedCloudUser = s.synchronizeActive = true;
        s.synchronizeFreq = 2;
        var created = new KeyDepotClient().CreateUser(
            new KeyDepotRestInterface.CoreClasses.UserEntry { user_id = u.user_id, username = user, password = u.password, salt = u.salt },
            new KeyDepotRestInterface.CoreClasses.SafeEntry { safe_id = s.safe_id, safeName = s.safeName, version = s.version });
        Assert.True(created.success);
        return list;
    }

    // The cloud login of a second safe: the server's salt, the salted hash of the typed password, the login.
    static LoginObject CloudLogin(string user, string password, int safeVersion, out int saltError)
    {
        var client = new KeyDepotClient();
        UserSalted salted = client.GetUserSalted(user);
        saltError = salted.error?.errorcode ?? 0;
        if (salted.error != null) return null;
        client.Username = salted.user_information.username;
        client.Password = SecurityUtil.HashItWithHMACSHA256(password, salted.user_information.salt);
        return client.DoLogin(safeVersion);
    }

    static string NewUser() => "u" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@mail.test";

    [Fact]
    public void LocalChangesAndDeletionsReachASecondSafe()
    {
        string user = NewUser();
        MainList list = CloudSafe(user);
        list.AddCategoryEntry(new CategoryEntry { category_id = "c1", category_name = "Mail", version = 2 });
        list.AddPasswordEntry(new PasswordEntry { password_id = "p1", category_id = "c1", name = "Webmail", domain = "mail.test", username = "bob", password = "x", passwordsalt = "s", version = 2 });
        list.AddPasswordEntry(new PasswordEntry { password_id = "p2", category_id = "c1", name = "Shop", version = 2 });
        list.MainObject._safeEntry.localChange = true;
        var manager = new CloudManager(user, list.MainObject._userEntry.password);

        Assert.Equal(1, manager.SendLocalChangesToTheServer(1));
        var safe = list.MainObject._safeEntry;
        Assert.Equal(2, safe.version);
        Assert.True(safe.cretedCloudUser && safe.synchronizeActive && safe.synchronizeFreq == 2);

        LoginObject other = CloudLogin(user, Password, 0, out _);
        Assert.True(other.updates.must_update);
        Assert.Equal("Mail", Assert.Single(other.updates.changed_category).category_name);
        var webmail = other.updates.changed_password.Single(p => p.password_id == "p1");
        Assert.Equal(("mail.test", "bob", "Webmail"), (webmail.domain, webmail.username, webmail.name));

        // Deleted as the entry form does: the id goes to deletedItems, the entry leaves the list.
        safe.deletedItems.Add("p1");
        list.MainObject._passwordEntries.Remove(list.GetPasswordList().Single(p => p.password_id == "p1"));
        safe.localChange = true;
        Assert.Equal(1, manager.SendLocalChangesToTheServer(safe.version));

        other = CloudLogin(user, Password, 2, out _);
        Assert.True(other.updates.must_update);
        Assert.Contains("p1", other.updates.safe_information.deletedItems);
        Assert.Equal("p2", Assert.Single(CloudLogin(user, Password, 0, out _).updates.changed_password).password_id);
    }

    [Fact]
    public void WrongCredentialsGive401AndNoServerGives404()
    {
        string user = NewUser();
        MainList list = CloudSafe(user);
        list.AddPasswordEntry(new PasswordEntry { password_id = "p1", name = "Webmail", version = 2 });
        list.MainObject._safeEntry.localChange = true;

        Assert.Equal(401, new CloudManager(user, "not the hash").SendLocalChangesToTheServer(1));
        Assert.Equal(401, CloudLogin(user, "wrong", 0, out _).error.errorcode);
        Assert.Equal(1, list.MainObject._safeEntry.version);

        string url = Environment.GetEnvironmentVariable("KEYDEPOT_SERVER_URL");
        try
        {
            Environment.SetEnvironmentVariable("KEYDEPOT_SERVER_URL", "http://127.0.0.1:" + ServerFixture.FreePort() + "/keydepot.api/live/");
            Assert.Equal(404, new CloudManager(user, list.MainObject._userEntry.password).SendLocalChangesToTheServer(1));
            Assert.Null(CloudLogin(user, Password, 0, out int saltError));
            Assert.Equal(404, saltError);
        }
        finally
        {
            Environment.SetEnvironmentVariable("KEYDEPOT_SERVER_URL", url);
        }
    }

    [Fact]
    public void DeletedAccountCannotLogInAgain()
    {
        string user = NewUser();
        MainList list = CloudSafe(user);
        Assert.Equal(401, new CloudManager(user, "not the hash").DeleteUser().error.errorcode);
        Assert.True(new CloudManager(user, list.MainObject._userEntry.password).DeleteUser().success);

        Assert.Null(CloudLogin(user, Password, 0, out int saltError));
        Assert.Equal(21, saltError);
    }
}
