using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using KeyDepotRestInterface;
using KeyDepotRestInterface.CoreClasses;

// Runs the client's commands in the order the program uses them and prints each reply.
// Usage: dotnet run --project 001_KeyDepotRestInterface.Example -- [server base URL]
// (default: KEYDEPOT_SERVER_URL), e.g. http://127.0.0.1:5080/keydepot.api/live/
if (args.Length > 0)
    Environment.SetEnvironmentVariable("KEYDEPOT_SERVER_URL", args[0]); // read when a client is created
var client = new KeyDepotClient();
void Print(string command, object reply) => Console.WriteLine($"{command}: {JsonSerializer.Serialize(reply)}");

string username = "example-" + Guid.NewGuid().ToString("N").Substring(0, 8);
string salt = Convert.ToBase64String(RandomNumberGenerator.GetBytes(16));
// The server keeps the string sent as user.password: an HMAC of the safe password with the salt.
string password = Convert.ToBase64String(HMACSHA256.HashData(Encoding.UTF8.GetBytes(salt), Encoding.UTF8.GetBytes("safe password")));
var user = new UserEntry { user_id = Guid.NewGuid().ToString("N"), username = username, password = password, salt = salt, comment = "example" };
var safe = new SafeEntry { safe_id = Guid.NewGuid().ToString("N"), safeName = "Example", deletedItems = new List<string>(), deletedCategories = new List<string>() };
var category = new CategoryEntry { category_id = "c1", safe_id = safe.safe_id, category_name = "Mail", position = 1, version = 1 };
var entry = new PasswordEntry { password_id = "p1", safe_id = safe.safe_id, category_id = "c1", name = "example.org", username = "me", password = "encrypted", version = 1 };

Print("ApiCheck", client.ApiCheck());
Print("CreateUser", client.CreateUser(user, safe));
Print("GetUserSalted", client.GetUserSalted(username));
client.Username = username;
client.Password = password;
Print("UpdateCategoryPasswords", client.UpdateCategoryPasswords(new List<CategoryEntry> { category }, new List<PasswordEntry> { entry }));
Print("DoLogin", client.DoLogin(0));
Print("DeletePasswords", client.DeletePasswords(new List<string> { "p1" }));
Print("DeleteCategories", client.DeleteCategories(new List<string> { "c1" }));
user.comment = "changed";
Print("UpdateUser", client.UpdateUser(user));
Print("DeleteUser", client.DeleteUser());
