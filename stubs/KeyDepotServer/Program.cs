// Stand-in for the KeyDepot cloud server: a small in-memory replacement of the REST service that
// KeyDepotRestInterface.KeyDepotClient calls under /keydepot.api/live/. Users with salt and password
// string, Basic credentials, one versioned safe per user with its passwords, categories and deleted ids.
using System.Text;
using System.Text.Json;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
var app = builder.Build();

var accounts = new Dictionary<string, Account>(); // by username
var gate = new object();
var api = app.MapGroup("/keydepot.api/live");

IResult Ok(object reply) => Results.Json(reply);
IResult Fail(int code, string msg, int status = 200) =>
    Results.Json(new { success = false, error = new { errorcode = code, errormsg = msg } }, statusCode: status);

// Basic "username:password"; the password string is compared as given at creation.
Account Authenticate(HttpContext c)
{
    var header = c.Request.Headers.Authorization.ToString();
    if (!header.StartsWith("Basic ")) return null;
    string pair;
    try { pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6))); }
    catch (FormatException) { return null; }
    int colon = pair.IndexOf(':');
    if (colon < 0 || !accounts.TryGetValue(pair.Substring(0, colon), out var a)) return null;
    return a.User.password == pair.Substring(colon + 1) ? a : null;
}

IResult Authorized(HttpContext c, Func<Account, IResult> handler)
{
    lock (gate)
    {
        var a = Authenticate(c);
        return a == null ? Fail(401, "Authorization Error", 401) : handler(a);
    }
}

api.MapPost("apicheck", () => Ok(new { success = true, api_version = "1.0" }));

api.MapPost("getusersalt", (UserNameRequest r) =>
{
    lock (gate)
    {
        if (r.username == null || !accounts.TryGetValue(r.username, out var a)) return Fail(21, "Unknown user");
        return Ok(new { success = true, error = (object)null, user_information = WithoutPassword(a.User), safe_information = a.Safe });
    }
});

api.MapPost("user/{user_id}", (string user_id, CreateUserRequest r) =>
{
    lock (gate)
    {
        if (r.user?.username == null || r.user.password == null) return Fail(20, "Incomplete user");
        if (accounts.ContainsKey(r.user.username) || accounts.Values.Any(x => x.User.user_id == user_id))
            return Fail(402, "User exists");
        var u = r.user;
        u.user_id = user_id;
        if (u.createTS == 0) u.createTS = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        var s = r.safe ?? new Safe();
        s.safe_id ??= Guid.NewGuid().ToString("N");
        s.userID = user_id;
        s.deletedItems ??= new List<string>();
        s.deletedCategories ??= new List<string>();
        accounts[u.username] = new Account { User = u, Safe = s };
        return Ok(new { success = true, error = (object)null, user_information = WithoutPassword(u), safe_information = s });
    }
});

api.MapPut("user/{user_id}", (HttpContext c, string user_id, User u) => Authorized(c, a =>
{
    if (a.User.user_id != user_id) return Fail(401, "Authorization Error", 401);
    var name = u.username ?? a.User.username;
    if (name != a.User.username && accounts.ContainsKey(name)) return Fail(402, "User exists");
    accounts.Remove(a.User.username);
    a.User.username = name;
    a.User.password = u.password ?? a.User.password;
    a.User.salt = u.salt ?? a.User.salt;
    a.User.comment = u.comment ?? a.User.comment;
    accounts[name] = a;
    return Ok(new { success = true, error = (object)null });
}));

api.MapDelete("user", (HttpContext c) => Authorized(c, a =>
{
    accounts.Remove(a.User.username);
    return Ok(new { success = true, error = (object)null });
}));

api.MapPost("dologin", (HttpContext c, LoginRequest r) => Authorized(c, a => Ok(new
{
    success = true,
    error = (object)null,
    updates = new
    {
        must_update = a.Safe.version > r.safeVersion,
        safe_information = a.Safe,
        changed_category = a.Categories.Values.Where(x => x.version > r.safeVersion).ToList(),
        changed_password = a.Passwords.Values.Where(x => x.version > r.safeVersion).ToList()
    }
})));

// Upserts by id; every accepted entry takes the safe's next version.
api.MapPost("updateall", (HttpContext c, UpdateAllRequest r) => Authorized(c, a =>
{
    int next = a.Safe.version + 1;
    var pwStatus = new List<object>();
    var catStatus = new List<object>();
    foreach (var password in r.updatepasswords ?? new List<Password>())
    {
        if (string.IsNullOrEmpty(password.password_id)) { pwStatus.Add(EntryFail(null, false)); continue; }
        password.safe_id = a.Safe.safe_id;
        password.version = next;
        a.Passwords[password.password_id] = password;
        a.Safe.deletedItems.Remove(password.password_id);
        pwStatus.Add(new { password.password_id, success = true, error = (object)null, password_information = password });
    }
    foreach (var category in r.updatecategorys ?? new List<Category>())
    {
        if (string.IsNullOrEmpty(category.category_id)) { catStatus.Add(EntryFail(null, true)); continue; }
        category.safe_id = a.Safe.safe_id;
        category.version = next;
        a.Categories[category.category_id] = category;
        a.Safe.deletedCategories.Remove(category.category_id);
        catStatus.Add(new { category.category_id, success = true, error = (object)null, category_information = category });
    }
    bool raised = a.Passwords.Values.Any(x => x.version == next) || a.Categories.Values.Any(x => x.version == next);
    if (raised) a.Safe.version = next;
    return Ok(new { success = true, error = (object)null, update_password_status = pwStatus, update_category_status = catStatus, update_version_safe = raised, safe_version = a.Safe });
}));

// Removes the entries and records their ids in the safe's deleted lists.
api.MapPost("deletepasswords", (HttpContext c, DeletePasswordsRequest r) => Authorized(c, a =>
{
    var status = Delete(a, r.password_ids, a.Passwords, a.Safe.deletedItems, (id, ok) => ok
        ? new { password_id = id, success = true, error = (object)null } : EntryFail(id, false));
    return Ok(new { success = true, error = (object)null, deleted_passwords = status, update_version_safe = status.Count > 0, safe_version = a.Safe });
}));

api.MapPost("deletecategories", (HttpContext c, DeleteCategoriesRequest r) => Authorized(c, a =>
{
    var status = Delete(a, r.category_ids, a.Categories, a.Safe.deletedCategories, (id, ok) => ok
        ? new { category_id = id, success = true, error = (object)null } : EntryFail(id, true));
    return Ok(new { success = true, error = (object)null, deleted_categories = status, update_version_safe = status.Count > 0, safe_version = a.Safe });
}));

app.Run();

static User WithoutPassword(User u) =>
    new User { user_id = u.user_id, username = u.username, salt = u.salt, createTS = u.createTS, comment = u.comment };

static object EntryFail(string id, bool category) => category
    ? new { category_id = id, success = false, error = new { errorcode = 22, errormsg = "Unknown or missing category id" } }
    : new { password_id = id, success = false, error = new { errorcode = 22, errormsg = "Unknown or missing password id" } };

static List<object> Delete<T>(Account a, List<string> ids, Dictionary<string, T> entries, List<string> deleted, Func<string, bool, object> status)
{
    var result = new List<object>();
    foreach (var id in ids ?? new List<string>())
    {
        bool known = id != null && entries.Remove(id);
        if (known && !deleted.Contains(id)) deleted.Add(id);
        result.Add(status(id, known));
    }
    if (result.Count > 0) a.Safe.version++;
    return result;
}

class User
{
    public string user_id { get; set; }
    public string username { get; set; }
    public string password { get; set; }
    public string comment { get; set; }
    public string salt { get; set; }
    public double createTS { get; set; }
}

class Safe
{
    public string safe_id { get; set; }
    public int version { get; set; }
    public string safeName { get; set; }
    public string userID { get; set; }
    public List<string> deletedItems { get; set; }
    public List<string> deletedCategories { get; set; }
}

class Password
{
    public string password_id { get; set; }
    public string safe_id { get; set; }
    public string category_id { get; set; }
    public string category_name { get; set; }
    public string password_salt { get; set; }
    public string name { get; set; }
    public string domain { get; set; }
    public string password { get; set; }
    public string username { get; set; }
    public int version { get; set; }
    public string comment { get; set; }
    public List<JsonElement> user_fields { get; set; }
}

class Category
{
    public string category_id { get; set; }
    public string safe_id { get; set; }
    public string category_name { get; set; }
    public int position { get; set; }
    public int version { get; set; }
}

class Account
{
    public User User;
    public Safe Safe;
    public Dictionary<string, Password> Passwords = new();
    public Dictionary<string, Category> Categories = new();
}

record UserNameRequest(string username);
record LoginRequest(int safeVersion);
record CreateUserRequest(User user, Safe safe);
record UpdateAllRequest(List<Password> updatepasswords, List<Category> updatecategorys);
record DeletePasswordsRequest(List<string> password_ids);
record DeleteCategoriesRequest(List<string> category_ids);
