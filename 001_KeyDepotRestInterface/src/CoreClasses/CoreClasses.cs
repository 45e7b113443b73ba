using System.Collections.Generic;
using System;

namespace KeyDepotRestInterface.CoreClasses
{
    /// <summary>
    /// Container for Error Messages
    /// </summary>
    public class ErrorEntry
    {
        /// <summary>
        /// Either text sent by the server or one of the client's own messages: "Server not
        /// available", "Undefined Error" or "Authorization Error".
        /// </summary>
        public string errormsg { get; set; }
        /// <summary>
        /// When the client builds the error itself, 404, 500 and 401 mark no answer, an unparsable
        /// or unknown result, and rejected credentials.
        /// </summary>
        public int errorcode { get; set; }
    }

    /// <summary>
    /// Contains Information about the user
    /// </summary>
    public class UserEntry
    {
        /// <summary>
        /// Internal ID of the user
        /// </summary>
        public string user_id { get; set; }

        
        /// <summary>
        /// Property names are lower-case and underscored so that RestSharp maps them straight to
        /// the JSON field names. Renaming a property breaks that mapping.
        /// </summary>
        public string username { get; set; }
        public string password { get; set; }
        public string comment { get; set; }
        public string salt { get; set; }
        /// <summary>
        /// A double, so fractional timestamp values from the JSON survive deserialization.
        /// </summary>
        public double createTS { get; set; }
    }

    /// <summary>
    /// Safe metadata. version is the number DoLogin sends back so the server can work out what
    /// changed.
    /// </summary>
    public class SafeEntry
    {
        /// <summary>
        /// ID of the safe
        /// </summary>
        public string safe_id { get; set; }

        /// <summary>
        /// Version of this safe. 
        /// </summary>
        public int version { get; set; }

        /// <summary>
        /// Safe Name
        /// </summary>
        public string safeName { get; set; }
        /// <summary>
        /// ID of the user who owns the safe
        /// </summary>
        public string userID { get; set; }

        /// <summary>
        /// Internal list with passwords that are no longer needed
        /// </summary>
        public List<string> deletedItems { get; set; }
        /// <summary>
        /// Internal list with categorys that are no longer needed
        /// </summary>
        public List<string> deletedCategories { get; set; }
    }

    /// <summary>
    /// Property names match the server's JSON keys. The field lists for updates are serialized
    /// directly from this type.
    /// </summary>
    public class PasswordEntry
    {
        /// <summary>
        /// ID of the password.
        /// </summary>
        public string password_id { get; set; }

        /// <summary>
        /// ID of the safe where the password is in
        /// </summary>
        public string safe_id { get; set; }

        /// <summary>
        /// ID of the category where the Password belongs to. Can be null
        /// </summary>
        public String category_id { get; set; }
        /// <summary>
        /// Sent alongside category_id. It stays null when the server's JSON does not include it.
        /// </summary>
        public string category_name { get; set; }

        /// <summary>
        /// Password Salt
        /// </summary>
        public string password_salt { get; set; }

        /// <summary>
        /// Name of the password. Normally the domain name use 
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// Domainname if the password is to a webpage
        /// </summary>
        public string domain { get; set; }

        /// <summary>
        /// Encrypted Password.
        /// </summary>
        public string password { get; set; }

        /// <summary>
        /// Username
        /// </summary>
        public string username { get; set; }

        /// <summary>
        /// Version Number of ther secret. 
        /// </summary>
        public int version { get; set; }

        /// <summary>
        /// Encrypted Comment.
        /// </summary>
        public string comment { get; set; }
        
        /// <summary>
        /// Internal List with User Defined Fields.
        /// </summary>
        public List<object> user_fields { get; set; }
    } 
    
    /// <summary>
    /// One category. Its properties are serialized as is in the "updatecategorys" list of
    /// updateall.
    /// </summary>
    public class CategoryEntry
    {
        /// <summary>
        /// ID of the category.
        /// </summary>
        public string category_id { get; set; }

        /// <summary>
        /// ID of the safe where the category is in
        /// </summary>
        public string safe_id { get; set; }

        /// <summary>
        /// Name of the category. Has to be  encrypted
        /// </summary>
        public string category_name { get; set; }

        /// <summary>
        /// Position of the category
        /// </summary>
        public int position { get; set; }
        
        /// <summary>
        /// Version of the category
        /// </summary>
        public int version { get; set; }

    }

    /// <summary>
    /// The changes part of a LoginObject. The lists are null when the server leaves them out, not
    /// empty.
    /// </summary>
    public class Updates
    {
        /// <summary>
        /// Shows if the client has to perform an update command.
        /// </summary>
        public bool must_update { get; set; }

        /// <summary>
        /// SafeEntry Container
        /// </summary>
        public SafeEntry safe_information { get; set; }

        /// <summary>
        /// List with PasswordEntrys that must be updated.
        /// </summary>
        public List<PasswordEntry> changed_password { get; set; }
        
        /// <summary>
        /// List with CategoryEntrys that must be updated
        /// </summary>
        public List<CategoryEntry> changed_category { get; set; }
    }

    /// <summary>
    /// Shows the update status of a password.
    /// </summary>
    public class StatusUpdatePassword
    {
        /// <summary>
        /// ID of the password.
        /// </summary>
        public string password_id { get; set; }

        /// <summary>
        /// Shows if the update of the password was successful.
        /// </summary>
        public bool success { get; set; }

        /// <summary>
        /// Contains an error message if the update fails.
        /// </summary>
        public ErrorEntry error { get; set; }

        /// <summary>
        /// Container with password information.
        /// </summary>
        public PasswordEntry password_information { get; set; }
    }

    /// <summary>
    /// Shows the update status of a category
    /// </summary>
    public class StatusUpdateCategory
    {
        /// <summary>
        /// ID of the category.
        /// </summary>
        public string category_id { get; set; }

        /// <summary>
        /// Shows if the update of the category was successful.
        /// </summary>
        public bool success { get; set; }
        
        /// <summary>
        /// Contains an error message if the update fails.
        /// </summary>
        public ErrorEntry error { get; set; }

        /// <summary>
        /// Container with category information.
        /// </summary>
        public CategoryEntry category_information { get; set; }
    }

    /// <summary>
    /// Result of the ApiCheck-Command. Contains the KeyDepot API version.
    /// </summary>
    public class ApiObject
    {
        /// <summary>
        /// Set to false by the client on any failed probe. Otherwise it comes from the server.
        /// </summary>
        public bool success { get; set; }
        /// <summary>
        /// Stays null when the client built the result itself.
        /// </summary>
        public string api_version { get; set; }
    }

    /// <summary>
    /// The result of the getusersalt command.
    /// </summary>
    public class UserSalted
    {
        /// <summary>
        /// Shows if the GetSalt was successful. If not the error object 
        /// contains a error description.
        /// </summary>
        public bool success { get; set; }

        /// <summary>
        /// Contains a ErrorEntry if the GetSalt was not successful.
        /// </summary>
        public ErrorEntry error { get; set; }

        /// <summary>
        /// Contains the UserEntry.
        /// </summary>
        public UserEntry user_information { get; set; }

        /// <summary>
        /// Contains the safe informatione of the user.
        /// </summary>
        public SafeEntry safe_information { get; set; }
    }

    /// <summary>
    /// Result of the Login-Command.
    /// </summary>
    public class LoginObject
    {
        /// <summary>
        /// false on every result the client builds itself. In that case error is always set and
        /// updates is null.
        /// </summary>
        public bool success { get; set; }
        /// <summary>
        /// Null when the server reports success without an error object.
        /// </summary>
        public ErrorEntry error { get; set; }
        /// <summary>
        /// Holds the changes relative to the safeVersion passed to DoLogin. It is absent on
        /// client-side errors.
        /// </summary>
        public Updates updates { get; set; }
    }

    /// <summary>
    /// Result of the updatepassword-Command.
    /// </summary>
    public class UpdatePassword
    {
        /// <summary>
        /// Shows if the update of the passwords was successful.
        /// </summary>
        public bool success { get; set; }

        /// <summary>
        /// Contains a Error Message if the update fails.
        /// </summary>
        public ErrorEntry error { get; set; }

        /// <summary>
        /// Contains an update status for each password. 
        /// </summary>
        public List<StatusUpdatePassword> update_password_status { get; set; }

        /// <summary>
        /// Shows if the safe version has been updated during the password update.
        /// </summary>
        public bool update_version_safe { get; set; }

        /// <summary>
        /// SafeEntry with the version of the safe.
        /// </summary>
        public SafeEntry safe_version { get; set; }
    } 
    
    /// <summary>
    /// Result of the updatecategories-Command
    /// </summary>
    public class UpdateCategory
    {
        /// <summary>
        /// Shows if the update of the categories was successful. 
        /// </summary>
        public bool success { get; set; }

        /// <summary>
        /// Contains a error message if the update fails.
        /// </summary>
        public ErrorEntry error { get; set; }
        
        /// <summary> 
        /// Contains an update status for each category.
        /// </summary>
        public List<StatusUpdateCategory> update_category_status { get; set; }

        /// <summary>
        /// Shows if the safe version has been updated during the category update.
        /// </summary>
        public bool update_version_safe { get; set; }

        /// <summary>
        /// SafeEntry with the version of the safe.
        /// </summary>
        public SafeEntry safe_version { get; set; }

    }

    /// <summary>
    /// Result of the updateall-Command.
    /// </summary>
    public class UpdatedCategoryPasswords
    {
        /// <summary>
        /// Shows if the update of the passwords was successful.
        /// </summary>
        public bool success { get; set; }

        /// <summary>
        /// Contains a Error Message if the update fails.
        /// </summary>
        public ErrorEntry error { get; set; }

        /// <summary>
        /// Contains an update status for each password. 
        /// </summary>
        public List<StatusUpdatePassword> update_password_status { get; set; }
        
        
        /// <summary>
        /// Contains an update status for each category.
        /// </summary>
        public List<StatusUpdateCategory> update_category_status { get; set; }
        /// <summary>
        /// Shows if the safe version has been updated during the update.
        /// </summary>
        public bool update_version_safe { get; set; }

        /// <summary>
        /// SafeEntry with the version of the safe.
        /// </summary>
        public SafeEntry safe_version { get; set; }

    } 
    
    /// <summary>
    /// Result of the fullsync-Command.
    /// </summary>
    public class FullSync
    {
        /// <summary>
        /// Shows if the fullsync command was successful. 
        /// </summary>
        public bool success { get; set; }

        /// <summary>
        /// EorrorEntry-Object
        /// </summary>
        public ErrorEntry error { get; set; }

        /// <summary>
        /// SafeEntry-Object
        /// </summary>
        public SafeEntry safe { get; set; }
        
        /// <summary>
        /// List with the passwords.
        /// </summary>
        public List<PasswordEntry> passwords { get; set; }

        /// <summary>
        /// List with all categories.
        /// </summary>
        public List<CategoryEntry> categorys { get; set; }
    }
}
