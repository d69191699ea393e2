/*
 * Signs a user in against the launcher API. ExecuteLoginCommand posts the username and password as
 * form fields to /api/login. On a 200 reply it stores the returned token in UserModelView and
 * calls TakeInfo to load the profile. It then opens MainWindow with that same UserModelView. The
 * three properties raise PropertyChanged so bindings see new values.
 */
using System.Net;
using System.Security;
using System.Windows;
using System.Windows.Input;
using ClientLorraDex.Views;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace ClientLorraDex.ViewModels
{
    public class LoginViewModel : ViewModelBase
    {
        private string _username;
        private SecureString _password;
        private UserModelView _userModelView;
        public string Username
        {
            get => _username;
            set
            {
                _username = value;
                OnPropertyChanged(nameof(Username));
            }
        }
        public SecureString Password
        {
            get => _password;
            set
            {
                _password = value;
                OnPropertyChanged(nameof(Password));
            }
        }
        public UserModelView UserModelView
        {
            get => _userModelView;
            set
            {
                _userModelView = value;
                OnPropertyChanged(nameof(UserModelView));
            }
        }
        public ICommand LoginCommand { get; }

        public LoginViewModel()
        {
            UserModelView = new UserModelView();

            LoginCommand = new ViewModelCommand(ExecuteLoginCommand);
        }

        /// <summary>
        /// The parameter is the sign-in window, closed once the main window is open.
        /// </summary>
        private void ExecuteLoginCommand(object obj)
        {
            RestClient client = new RestClient(Env.API_LAUNCHER + "/api/login");
            // RestSharp reads this timeout in milliseconds, so the request waits at most five
            // seconds.
            client.Timeout = 5000;
            var request = new RestRequest(Method.POST);
            request.AddParameter("username", Username);
            // NetworkCredential turns the SecureString into a plain string for the form field.
            request.AddParameter("password", new NetworkCredential(string.Empty, Password).Password);
            IRestResponse response = client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                // The JSON body's "token" field becomes the bearer token that TakeInfo and the
                // other view models send.
                UserModelView.Token = JObject.Parse(response.Content)["token"].ToString();
                UserModelView.TakeInfo();
                // The main window gets this same instance, so its parts share the token and
                // profile.
                new MainWindow(UserModelView).Show();
                (obj as Window)?.Close();
                return;
            }
            // As in ChangeCoinViewModel, a non-200 reply is expected to carry a "message" field.
            JObject jsonObj = JObject.Parse(response.Content);
            MessageBox.Show(jsonObj["message"].ToString());
        }
    }
}
