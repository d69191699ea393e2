/*
 * Holds the signed-in user's token and profile for binding, and loads the profile from the
 * launcher's profile endpoint with the token as a bearer header. TakeInfo makes at most two
 * attempts and stops at the first OK reply. User ends as the deserialized profile, or null after a
 * failed last attempt. UserRoot and User mirror the JSON reply.
 */
using System;
using System.Net;
using Newtonsoft.Json;
using RestSharp;

namespace ClientLorraDex.ViewModels
{
    public class UserRoot
    {
        public User user { get; set; }
    }
    public class User
    {
        public int id { get; set; }
        public string username { get; set; }
        public string email { get; set; }
        public int money { get; set; }
        public string phone_number { get; set; }
        public DateTime create_at { get; set; }
    }
    public class UserModelView : ViewModelBase
    {
        private string _token;

        private User _user;

        public User User 
        { 
            get => _user; 
            set
            {
                _user = value;
                OnPropertyChanged(nameof(User));
            }
        }
        public string Token
        {
            get => _token;
            set
            {
                _token = value;
                OnPropertyChanged(nameof(Token));
            }
        }

        public void TakeInfo()
        {
            int maxAttempts = 2;
            int i = 0;

            bool isSucc = false;
            while (i < maxAttempts && !isSucc)
            {
                // An empty token spends an extra attempt on top of the finally increment, so only
                // one request is made: i goes 0 to 1 here, then to 2 in finally, ending the loop.
                if (string.IsNullOrEmpty(Token)) i++;
                try
                {
                    var restClient = new RestClient(Env.API_LAUNCHER + "/api/profile");
                    restClient.Timeout = 5000;
                    restClient.AddDefaultHeader("Authorization", "Bearer " + Token);
                    var request = new RestRequest(Method.GET);
                    IRestResponse response = restClient.Execute(request);
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        // A body without a user key still counts as success, leaving User null
                        // with no retry; an empty body makes the deserializer return null, and the
                        // resulting throw is caught as a failure.
                        User = JsonConvert.DeserializeObject<UserRoot>(response.Content).user;
                        isSucc = true;
                    }
                    else
                    {
                        // A non-OK status clears User, as a thrown exception does below, so no
                        // earlier User is kept after a failed attempt.
                        User = null;
                    }
                }
                catch
                {
                    User = null;
                }
                finally
                {
                    i++;
                }
            }
        }
    }
}
