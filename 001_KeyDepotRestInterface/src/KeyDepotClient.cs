/*
 * Sends requests to the KeyDepot REST server and turns each outcome into a result object that
 * carries a success flag and, on failure, an ErrorEntry. Every public call follows the same path:
 * build a fresh RestClient on the server URL, optionally attach a Basic Authorization header made
 * from the stored credentials, send one request with a JSON body, then check ResponseStatus and
 * StatusCode in a fixed order. The credentials set through Username and Password, and the server
 * URL, are the only state that carries from one call to the next. They must be set before DoLogin,
 * UpdateCategoryPasswords, UpdateUser, DeleteUser, DeletePasswords or DeleteCategories, while
 * ApiCheck, GetUserSalted and CreateUser send no credentials. Failures are reported with fixed
 * codes: 404 "Server not available", 401 "Authorization Error" (DoLogin only) and 500 "Undefined
 * Error".
 */
using System;
using System.Collections.Generic;
using System.Text;
using RestSharp;
using KeyDepotRestInterface.CoreClasses;
using BelbeTia;


namespace KeyDepotRestInterface
{
    public class KeyDepotClient
    {
            
        #region Class Variables and Methods

        /// <summary>
        /// Read at request time by every authenticated call, so a new value affects only later
        /// calls. A null value formats as an empty string in string.Format, so an unset name and
        /// password still produce a header, built from the text ":".
        /// </summary>
        private string _username;
        private string _password;
        /// <summary>
        /// Replaced at the start of every call. Each method adds its Authorization default
        /// parameter to a brand-new client, so headers from earlier calls never pile up on one
        /// instance.
        /// </summary>
        private RestClient _client;

        /// <summary>
        /// Read once, when the instance is created. The fallback is used only when the environment
        /// variable is unset, so changing the variable later does not affect an existing client.
        /// </summary>
        private string _serverurl = Environment.GetEnvironmentVariable("KEYDEPOT_SERVER_URL") ?? "https://api.keydepot.example/keydepot.api/live/";

        /// <summary>
        /// Credentials are not taken here. They must be assigned through the write-only properties
        /// before any call that builds an Authorization header.
        /// </summary>
        public KeyDepotClient() { }

        /// <summary>
        /// These properties are write-only, so callers cannot read the stored credentials back
        /// through this class.
        /// </summary>
        public string Username { set { _username = value; } }
        public string Password { set { _password = value; } }
        #endregion


        #region Static Variables and Methods

        /// <summary>
        /// Encode the given String with the base64 encoding
        /// </summary>
        /// <param name="toEncode">String that should be encoded</param>
        /// <returns>Encoded String</returns>
        public static string EncodeTo64( string toEncode )
        {
            // The string is turned into UTF-8 bytes and then Base64. For example, "user:pw"
            // becomes "dXNlcjpwdw==", which the callers put after "Basic ". A null argument makes
            // Encoding.GetBytes throw ArgumentNullException.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(toEncode));
        }
        #endregion

        /// <summary>
        /// Asks the server for its API version with an empty, unauthenticated POST. It is the only
        /// call here that sets a short timeout.
        /// </summary>
        public ApiObject ApiCheck()
        {
            _client = new RestClient(_serverurl );
            // RestSharp reads this value in milliseconds. The other methods leave the library
            // default, so only ApiCheck gives up after 800 ms.
            _client.Timeout = 800;

            RestRequest request = new RestRequest( "apicheck", Method.POST );
            
            // Execute reports transport failures through ResponseStatus instead of throwing, which
            // is why each method branches on the status rather than catching exceptions.
            IRestResponse<ApiObject> response = _client.Execute<ApiObject>( request );

            // Completed means some HTTP reply arrived, whatever its status code. If the body could
            // not be deserialized, Data is null and that null is what the caller receives.
            if ( response.ResponseStatus == ResponseStatus.Completed )
            {
                return response.Data;
            }
            else if ( response.ResponseStatus == ResponseStatus.TimedOut )
            {
                // The timeout and the other-failure branches give identical results: success is
                // false, and error and api_version stay unset.
                return new ApiObject() { success = false };
            }
            else
            {
                return new ApiObject() { success = false };
            }
        }


        /// <summary>
        /// Allows you to obtain the salt of the given User.
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public UserSalted GetUserSalted( string username )
        {
            // No Authorization header is added, so this call works before any credentials are set.
            _client = new RestClient(_serverurl);
            
            RestRequest request = new RestRequest( "getusersalt", Method.POST );
            // With DataFormat.Json, AddBody serializes the anonymous object to {"username": ...}.
            // Accept-Encoding asks the server for a gzip- or deflate-compressed reply.
            request.RequestFormat = DataFormat.Json;
            request.AddHeader( "Accept-Encoding", "gzip,deflate" );
            request.AddBody( new { username = username } );
            
            IRestResponse<UserSalted> response = _client.Execute<UserSalted>(request);
            
            if ( response.ResponseStatus == ResponseStatus.Completed )
            {
                return response.Data;
            }
            else if ( response.ResponseStatus == ResponseStatus.TimedOut || response.ResponseStatus == ResponseStatus.Error )
            {
                // Both TimedOut and Error count as an unreachable server and get the 404 code. Any
                // other non-completed status, such as Aborted, falls through to the 500 result.
                return new UserSalted()
                {
                    error = new ErrorEntry() { errormsg = "Server not available", errorcode = 404 },
                    success = false
                };
            }
            else
            {
                return new UserSalted()
                {
                    error = new ErrorEntry() { errormsg = "Undefined Error", errorcode = 500 },
                    success = false
                };
            }
        }
        /// <summary>
        /// Performs login on the KeyDepot server and retrieves user- and safe- information,
        /// in addition, updated passwords and categories are returned.
        /// </summary>
        /// <param name="safeVersion">The safe version that is stored on the client side.</param>
        /// <returns>The LoginObject response or a default LoginObject with parameter success = false</returns>
        public LoginObject DoLogin( int safeVersion )
        {
            
            LoginObject response = null;
            _client = new RestClient(_serverurl); 
            
            // The value is "Basic " followed by Base64 of "username:password". As a default
            // parameter it goes out with every request this client sends, and since the client is
            // new, that is only this request.
            Parameter authparameter = new Parameter("Authorization", "Basic " + EncodeTo64(string.Format("{0}:{1}", _username, _password)), ParameterType.HttpHeader);

            _client.DefaultParameters.Add( authparameter );

            RestRequest request = new RestRequest( "dologin", Method.POST );
            request.RequestFormat = DataFormat.Json;
            request.AddHeader( "Accept-Encoding", "gzip,deflate" );
            // The body holds only the client's stored safe version. The server's verdict comes
            // back inside LoginObject.updates.
            request.AddBody( new { safeVersion = safeVersion }  );

            IRestResponse<LoginObject> responses = _client.Execute<LoginObject>( request );



            // Any server reply other than 401 that parses is returned as is, including one that
            // carries success = false.
            if ( responses.ResponseStatus == ResponseStatus.Completed && !responses.StatusCode.Equals( System.Net.HttpStatusCode.Unauthorized ) )
            {
                // Data is null when the reply body is empty or does not match LoginObject's shape.
                // That case becomes a 500 result instead of a null return.
                if ( responses.Data != null )
                {
                    return responses.Data;
                }
                else
                {
                    G.log( "Error on parsing LoginObject. Send an error Messages." );
                    
                    response = new LoginObject();
                    response.error = new ErrorEntry() { errormsg = "Undefined Error", errorcode = 500 };
                    response.success = false;

                    return response;
                }
            }

            // A 401 gives the authorization error whatever its body holds.
            if ( responses.StatusCode.Equals( System.Net.HttpStatusCode.Unauthorized ) )
            {
                response = new LoginObject();
                response.error = new ErrorEntry() { errormsg = "Authorization Error", errorcode = 401 };
                response.success = false;

                return response;
            }

            // A reply that timed out or failed at the transport level carries StatusCode 0, so it
            // never matches the 401 check above and is handled here.
            if ( responses.ResponseStatus == ResponseStatus.TimedOut || responses.ResponseStatus == ResponseStatus.Error )
            {

                response = new LoginObject();
                response.error = new ErrorEntry() { errormsg = "Server not available", errorcode = 404 };
                response.success = false;

                return response;
            }

            // Reached for any remaining status, for example an Aborted request.
            response = new LoginObject();
            response.error = new ErrorEntry() { errormsg = "Undefined Error", errorcode = 500 };
            response.success = false;

            return response;

        }

        /// <summary>
        /// This entry adds or updates the given PasswordEntrys and CategoryEntrys.
        /// </summary>
        /// <param name="listCategory">List with the Categories</param>
        /// <param name="listPasswords">List with the Password Entrys</param>
        /// <returns></returns>
        public UpdatedCategoryPasswords UpdateCategoryPasswords( List<CategoryEntry> listCategory, List<PasswordEntry> listPasswords)
        {
            _client = new RestClient(_serverurl);
            // Authenticated the same way as DoLogin, with the header attached to the fresh client
            // as a default parameter.
            Parameter authparameter = new Parameter("Authorization", "Basic " + EncodeTo64(string.Format("{0}:{1}", _username, _password)), ParameterType.HttpHeader);
            
            _client.DefaultParameters.Add( authparameter );

            RestRequest request = new RestRequest( "updateall", Method.POST );
            request.RequestFormat = DataFormat.Json;
            request.AddHeader( "Accept-Encoding", "gzip,deflate" );
            // Categories and passwords go to the server together in one body, under the keys
            // updatepasswords and updatecategorys. The caller's PasswordEntry and CategoryEntry
            // objects are serialized field by field.
            request.AddBody(new { updatepasswords = listPasswords, updatecategorys = listCategory });

            IRestResponse<UpdatedCategoryPasswords> responses = _client.Execute<UpdatedCategoryPasswords>( request );



            // Unlike DoLogin, a 401 is not given its own error. Its body is deserialized and
            // returned if possible, otherwise it becomes the 500 result, so the caller reads any
            // authorization failure from the server's own error.
            if ( responses.ResponseStatus == ResponseStatus.Completed || responses.StatusCode.Equals( System.Net.HttpStatusCode.Unauthorized ) )
            {
                if ( responses.Data != null )
                {
                    return responses.Data;
                }
                else
                {
                    G.log( "Error on parsing UpdateCategoryPasswords. Send an error Messages." );

                    return new UpdatedCategoryPasswords()
                    {
                        error = new ErrorEntry() { errormsg = "Undefined Error", errorcode = 500 },
                        success = false
                    };
                }
            }

            // TimedOut and Error both map to 404 "Server not available". Anything else reaches the
            // final 500 result.
            if ( responses.ResponseStatus == ResponseStatus.TimedOut || responses.ResponseStatus == ResponseStatus.Error )
            {

                return new UpdatedCategoryPasswords()
                {
                    error = new ErrorEntry() { errormsg = "Server not available", errorcode = 404 },
                    success = false
                };
            }

           return new UpdatedCategoryPasswords()
           {
               error = new ErrorEntry() { errormsg = "Undefined Error", errorcode = 500 },
               success = false
           };
        }

       /// <summary>
        /// Creates a new user. Before you have to send a ApiCheck, with the result of this can you decide if you have to perform
        /// an reconnect or not.
       /// </summary>
       /// <param name="user">UserEntry that should be created</param>
       /// <param name="safe">SafeEntry that should be created</param>
       /// <returns>UserStatus of the server or a UserStatus with an error</returns>
        public UserStatus CreateUser( UserEntry user, SafeEntry safe )
        {

            // No Authorization header is built here: the user is created without any stored
            // credentials.
            _client = new RestClient( _serverurl );

            // The user id becomes part of the resource path. A null id formats as empty, giving
            // "user/", and a null user throws NullReferenceException before anything is sent.
            RestRequest request = new RestRequest( String.Format( "user/{0}", user.user_id ), Method.POST );
            request.RequestFormat = DataFormat.Json;
            request.AddHeader( "Accept-Encoding", "gzip,deflate" );
            // The new user and the new safe are sent together in one body, under the keys user and
            // safe.
            request.AddBody( new { user = user, safe = safe } );

            IRestResponse<UserStatus> responses = _client.Execute<UserStatus>( request );



            if ( responses.ResponseStatus == ResponseStatus.Completed || responses.StatusCode.Equals( System.Net.HttpStatusCode.Unauthorized ) )
            {
                if ( responses.Data != null )
                {
                    return responses.Data;
                }
                else
                {
                    G.log( "Error on parsing UserStatus. Send an error Messages." );

                    return new UserStatus()
                    {
                        error = new ErrorEntry() { errormsg = "Undefined Error", errorcode = 500 },
                        success = false
                    };
                }
            }

            // Only TimedOut maps to 404 here. A ResponseStatus.Error outcome goes on to the 500
            // result below.
            if ( responses.ResponseStatus == ResponseStatus.TimedOut )
            {
                return new UserStatus()
                {
                    error = new ErrorEntry() { errormsg = "Server not available", errorcode = 404 },
                    success = false
                };
            }

            return new UserStatus()
            {
                error = new ErrorEntry() { errormsg = "Undefined Error", errorcode = 500 },
                success = false
            };
        }


        /// <summary>
        /// Updates the given UserEntry
        /// </summary>
        /// <param name="user">UserEntry that should be update</param>
        /// <returns>UserStatus of the server or a UserStatus with an error</returns>
        public UserStatus UpdateUser( UserEntry user )
        {
            _client = new RestClient(_serverurl);

            // The header carries the currently stored credentials, so a password change is sent
            // with the old password unless Password is updated first.
            Parameter authparameter = new Parameter("Authorization", "Basic " + EncodeTo64(string.Format("{0}:{1}", _username, _password)), ParameterType.HttpHeader);
            _client.DefaultParameters.Add( authparameter );


            // PUT to user/{user_id}. Unlike CreateUser, the body is the UserEntry itself rather
            // than a wrapper object.
            RestRequest request = new RestRequest( string.Format("user/{0}",user.user_id), Method.PUT );
            request.RequestFormat = DataFormat.Json;
            request.AddHeader( "Accept-Encoding", "gzip,deflate" );
            request.AddBody( user );

            IRestResponse<UserStatus> responses = _client.Execute<UserStatus>( request );

            // A 401 reply is parsed like any completed one. Its body's error is returned when it
            // deserializes, otherwise the caller gets the 500 result.
            if ( responses.ResponseStatus == ResponseStatus.Completed || responses.StatusCode.Equals(System.Net.HttpStatusCode.Unauthorized) )
            {
                if ( responses.Data != null )
                {
                    return responses.Data;
                }
                else 
                {
                    G.log( "Error on parsing UserStatus. Send an error Messages." );

                    return new UserStatus()
                    {
                        error = new ErrorEntry() { errormsg = "Undefined Error", errorcode = 500 },
                        success = false
                    };
                }
            }
            
            if ( responses.ResponseStatus == ResponseStatus.TimedOut || responses.ResponseStatus == ResponseStatus.Error)
            {
                return new UserStatus()
                {
                    error = new ErrorEntry() { errormsg = "Server not available", errorcode = 404 },
                    success = false
                };
            }

            return new UserStatus()
            {
                error = new ErrorEntry() { errormsg = "Undefined Error", errorcode = 500 },
                success = false
            };
        }


        /// <summary>
        /// Deletes the given User
        /// </summary>
        /// <returns>UserStatus of the server or a UserStatus with an error</returns>
        public UserStatus DeleteUser()
        {

            _client = new RestClient(_serverurl);
            
            // The stored credentials are the only thing that identifies which user is removed.
            Parameter authparameter = new Parameter("Authorization", "Basic " + EncodeTo64(string.Format("{0}:{1}", _username, _password)), ParameterType.HttpHeader);

            _client.DefaultParameters.Add( authparameter );

            // DELETE on "user" with no id in the path and no body. The server can only tell which
            // account is meant from the Authorization header.
            RestRequest request = new RestRequest( "user", Method.DELETE );
            request.RequestFormat = DataFormat.Json;
            request.AddHeader( "Accept-Encoding", "gzip,deflate" );

            IRestResponse<UserStatus> responses = _client.Execute<UserStatus>( request );

            // Same order of checks as UpdateUser: a parsable reply first, including a 401, then
            // transport failures as 404, then 500.
            if ( responses.ResponseStatus == ResponseStatus.Completed || responses.StatusCode.Equals(System.Net.HttpStatusCode.Unauthorized) )
            {
                if ( responses.Data != null )
                {
                    return responses.Data;
                }
                else
                {
                    G.log( "Error on parsing UserStatus. Send an error Messages." );

                    return new UserStatus()
                    {
                        error = new ErrorEntry() { errormsg = "Undefined Error", errorcode = 500 },
                        success = false
                    };
                }
            }
            
            if ( responses.ResponseStatus == ResponseStatus.TimedOut || responses.ResponseStatus == ResponseStatus.Error )
            {
                return new UserStatus()
                {
                    error = new ErrorEntry() { errormsg = "Server not available", errorcode = 404 },
                    success = false
                };
            }

            return new UserStatus()
            {
                error = new ErrorEntry() { errormsg = "Undefined Error", errorcode = 500 },
                success = false
            };
        }

        /// <summary>
        /// Deletes the given PasswordEntrys.
        /// </summary>
        /// <param name="listpasswords"></param>
        /// <returns></returns>
        public StatusDeletePassword DeletePasswords(List<string> listpasswords)
        {
            _client = new RestClient(_serverurl);
            
            // Authenticated with the stored credentials, in the same way as the other delete and
            // update calls.
            Parameter authparameter = new Parameter("Authorization", "Basic " + EncodeTo64(string.Format("{0}:{1}", _username, _password)), ParameterType.HttpHeader);
                        
            _client.DefaultParameters.Add( authparameter );
            
            RestRequest request = new RestRequest("deletepasswords",Method.POST);
            request.RequestFormat = DataFormat.Json;
            request.AddHeader( "Accept-Encoding", "gzip,deflate" );
            // The body wraps the list of password_id strings under password_ids. An empty list is
            // still sent as a request.
            request.AddBody( new { password_ids = listpasswords } );

            IRestResponse<StatusDeletePassword> responses = _client.Execute<StatusDeletePassword>( request );

            // Data is returned as deserialized, so any per-item outcome comes only from the
            // server's StatusDeletePassword.
            if ( responses.ResponseStatus == ResponseStatus.Completed || responses.StatusCode.Equals( System.Net.HttpStatusCode.Unauthorized ) )
            {
                if ( responses.Data != null )
                {
                    return responses.Data;
                }
                else
                {
                    G.log( "Error on parsing StatusDeletePassword. Send an error Messages." );

                    return new StatusDeletePassword()
                    {
                        error = new ErrorEntry() { errormsg = "Undefined Error", errorcode = 500 },
                        success = false
                    };
                }
            }

            // Transport failures map to 404 here, and every other outcome that did not complete
            // maps to 500.
            if ( responses.ResponseStatus == ResponseStatus.TimedOut || responses.ResponseStatus == ResponseStatus.Error )
            {

                return new StatusDeletePassword()
                {
                    error = new ErrorEntry() { errormsg = "Server not available", errorcode = 404 },
                    success = false
                };
            }

            return new StatusDeletePassword()
            {
                error = new ErrorEntry() { errormsg = "Undefined Error", errorcode = 500 },
                success = false
            };
        }


        /// <summary>
        /// Deletes the given CategoryEntrys.
        /// </summary>
        /// <param name="listcategories"></param>
        /// <returns></returns>
        public StatusDeleteCategory DeleteCategories(List<string> listcategories)
        {
            _client = new RestClient(_serverurl);
            
            // Uses the same Basic header built from the stored username and password.
            Parameter authparameter = new Parameter("Authorization", "Basic " + EncodeTo64(string.Format("{0}:{1}", _username, _password)), ParameterType.HttpHeader);
                        
            _client.DefaultParameters.Add( authparameter );
            
            RestRequest request = new RestRequest( "deletecategories", Method.POST );
            request.RequestFormat = DataFormat.Json;
            request.AddHeader( "Accept-Encoding", "gzip,deflate" );
            // The body wraps the list of category_id strings under category_ids, mirroring
            // DeletePasswords.
            request.AddBody( new { category_ids = listcategories } );

            IRestResponse<StatusDeleteCategory> responses = _client.Execute<StatusDeleteCategory>( request );

            // A completed reply, or a 401, is returned when its body parses as
            // StatusDeleteCategory. An unparsable body becomes the 500 result.
            if ( responses.ResponseStatus == ResponseStatus.Completed || responses.StatusCode.Equals( System.Net.HttpStatusCode.Unauthorized ) )
            {
                if ( responses.Data != null )
                {
                    return responses.Data;
                }
                else
                {
                    G.log( "Error on parsing StatusDeleteCategory. Send an error Messages." );

                    return new StatusDeleteCategory()
                    {
                        error = new ErrorEntry() { errormsg = "Undefined Error", errorcode = 500 },
                        success = false
                    };
                }
            }

            // TimedOut and Error give 404 "Server not available". The final return covers every
            // remaining status with 500.
            if ( responses.ResponseStatus == ResponseStatus.TimedOut || responses.ResponseStatus == ResponseStatus.Error )
            {

                return new StatusDeleteCategory()
                {
                    error = new ErrorEntry() { errormsg = "Server not available", errorcode = 404 },
                    success = false
                };
            }

            return new StatusDeleteCategory()
            {
                error = new ErrorEntry() { errormsg = "Undefined Error", errorcode = 500 },
                success = false
            };
        }
    }
}
