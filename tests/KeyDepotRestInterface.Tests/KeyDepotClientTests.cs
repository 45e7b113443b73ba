/*
 * Runs KeyDepotClient against a live HTTP server that ServerFixture supplies through the "Server"
 * collection. NewAccount creates a user with random id, name and salt so tests never collide on
 * the shared server, then signs the client in by setting Username and Password. Upload pushes one
 * category and one password so the delete tests have something to remove. The tests check success
 * flags and the server's error codes: 402 for a taken name, 21 for an unknown user, 401 for a
 * wrong password, and 404 when nothing listens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KeyDepotRestInterface;
using KeyDepotRestInterface.CoreClasses;
using Xunit;

[Collection("Server")]
public class KeyDepotClientTests
{
    /// <summary>
    /// Taking ServerFixture makes xUnit create the shared fixture, and with it the server URL in
    /// the environment, before this class's tests run.
    /// </summary>
    public KeyDepotClientTests(ServerFixture server) { }

    // A fresh user with its safe on the server, and a client logged in as that user.
    private static (KeyDepotClient client, UserEntry user) NewAccount()
    {
        var user = new UserEntry { user_id = Guid.NewGuid().ToString("N"), username = "u" + Guid.NewGuid().ToString("N"), password = "hmac-of-safe-password", salt = "salt-" + Guid.NewGuid().ToString("N") };
        var safe = new SafeEntry { safe_id = Guid.NewGuid().ToString("N"), safeName = "Safe" };
        var client = new KeyDepotClient();
        // CreateUser is sent before any credentials are set; Username and Password are set only
        // after the user exists.
        Assert.True(client.CreateUser(user, safe).success);
        client.Username = user.username;
        client.Password = user.password;
        return (client, user);
    }

    private static UpdatedCategoryPasswords Upload(KeyDepotClient client, string categoryId, string passwordId) =>
        client.UpdateCategoryPasswords(
            new List<CategoryEntry> { new CategoryEntry { category_id = categoryId, category_name = "Mail", version = 1 } },
            new List<PasswordEntry> { new PasswordEntry { password_id = passwordId, category_id = categoryId, name = "example.org", version = 1 } });

    [Fact]
    public void ApiCheck_ReportsApiVersion()
    {
        var reply = new KeyDepotClient().ApiCheck();
        Assert.True(reply.success);
        Assert.False(string.IsNullOrEmpty(reply.api_version));
    }

    [Fact]
    public void CreateUser_SecondTimeSameName_Is402()
    {
        var (_, user) = NewAccount();
        // Same username but a different user_id: the 402 shows the name alone causes the clash.
        var again = new KeyDepotClient().CreateUser(new UserEntry { user_id = "other", username = user.username, password = "x" }, new SafeEntry());
        Assert.False(again.success);
        Assert.Equal(402, again.error.errorcode);
    }

    [Fact]
    public void GetUserSalted_ReturnsSaltAndSafe()
    {
        var (_, user) = NewAccount();
        var reply = new KeyDepotClient().GetUserSalted(user.username);
        Assert.True(reply.success);
        Assert.Equal(user.salt, reply.user_information.salt);
        Assert.Equal(user.user_id, reply.safe_information.userID);
        // The lookup returns the stored salt, but the password field comes back null.
        Assert.Null(reply.user_information.password);
    }

    [Fact]
    public void GetUserSalted_UnknownUser_Is21()
    {
        var reply = new KeyDepotClient().GetUserSalted("nobody-" + Guid.NewGuid());
        Assert.False(reply.success);
        Assert.Equal(21, reply.error.errorcode);
    }

    [Fact]
    public void DoLogin_WrongPassword_Is401()
    {
        var (client, _) = NewAccount();
        client.Password = "wrong";
        var reply = client.DoLogin(0);
        Assert.False(reply.success);
        Assert.Equal(401, reply.error.errorcode);
    }

    [Fact]
    public void DeletePasswords_ListsIdAsDeleted()
    {
        var (client, _) = NewAccount();
        Upload(client, "c1", "p1");
        var reply = client.DeletePasswords(new List<string> { "p1" });
        Assert.True(reply.success);
        Assert.True(reply.deleted_passwords.Single().success);
        // The delete shows up in what a later login returns: the id is in deletedItems and
        // changed_password is empty.
        var login = client.DoLogin(0);
        Assert.Contains("p1", login.updates.safe_information.deletedItems);
        Assert.Empty(login.updates.changed_password);
    }

    [Fact]
    public void DeleteCategories_ListsIdAsDeleted()
    {
        var (client, _) = NewAccount();
        Upload(client, "c1", "p1");
        var reply = client.DeleteCategories(new List<string> { "c1" });
        Assert.True(reply.success);
        Assert.True(reply.deleted_categories.Single().success);
        // The same check for categories: the id is listed in deletedCategories and
        // changed_category is empty.
        var login = client.DoLogin(0);
        Assert.Contains("c1", login.updates.safe_information.deletedCategories);
        Assert.Empty(login.updates.changed_category);
    }

    [Fact]
    public void UpdateUser_NewPasswordReplacesOld()
    {
        var (client, user) = NewAccount();
        user.password = "new-hmac";
        Assert.True(client.UpdateUser(user).success);
        // The client still sends the old password, and the 401 shows the server now rejects it;
        // only the new one logs in.
        Assert.Equal(401, client.DoLogin(0).error.errorcode);
        client.Password = "new-hmac";
        Assert.True(client.DoLogin(0).success);
    }

    [Fact]
    public void DeleteUser_RemovesUser()
    {
        var (client, user) = NewAccount();
        Assert.True(client.DeleteUser().success);
        // After deletion the name lookup gives 21, the same code as for a name that was never
        // created.
        Assert.Equal(21, client.GetUserSalted(user.username).error.errorcode);
    }

    [Fact]
    public void NoServer_Is404ServerNotAvailable()
    {
        string url = Environment.GetEnvironmentVariable("KEYDEPOT_SERVER_URL");
        // FreePort releases its port at once, so the client created next talks to an address with
        // no listener.
        Environment.SetEnvironmentVariable("KEYDEPOT_SERVER_URL", "http://127.0.0.1:" + ServerFixture.FreePort() + "/keydepot.api/live/");
        try
        {
            var reply = new KeyDepotClient().GetUserSalted("anyone");
            Assert.False(reply.success);
            Assert.Equal(404, reply.error.errorcode);
            Assert.Equal("Server not available", reply.error.errormsg);
        }
        finally
        {
            // Restoring the previous value keeps later tests in the collection on the real server
            // address.
            Environment.SetEnvironmentVariable("KEYDEPOT_SERVER_URL", url);
        }
    }
}
