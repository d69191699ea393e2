/*
 * Exchanges coins for the signed-in user. Assigning UserModelView refreshes CurrentCoin from the
 * user's money. The ChangeCoin command posts the entered Coin to the game API with the user's
 * bearer token and reports the outcome in a message box.
 */
using RestSharp;
using Newtonsoft.Json.Linq;
using System.Windows.Input;
using System.Windows;
using System.Net;

namespace ClientLorraDex.ViewModels
{
    public class ChangeCoinViewModel : ViewModelBase
    {
        private UserModelView _userModelView;
        private int _coin;
        private int _currentCoin;
        public int CurrentCoin
        {
            get => _currentCoin;
            set
            {
                _currentCoin = value;
                OnPropertyChanged(nameof(CurrentCoin));
            }
        }
        public UserModelView UserModelView
        {
            get => _userModelView;
            set
            {
                _userModelView = value;
                OnPropertyChanged(nameof(UserModelView));
                // Money is copied only when a User is present; when User is null, CurrentCoin
                // keeps its previous value.
                if(this.UserModelView.User != null)
                {
                    this.CurrentCoin = this.UserModelView.User.money;
                }
            }
        }
        public int Coin
        {
            get => _coin;
            set
            { 
                _coin = value;
                OnPropertyChanged(nameof(Coin));
            }
        }
        public ICommand ChangeCoin { get; }

        public ChangeCoinViewModel() 
        {
            UserModelView = new UserModelView();

            ChangeCoin = new ViewModelCommand(ExecuteChangeCoinCommand);
        }

        private void ExecuteChangeCoinCommand(object obj)
        {
            RestClient client = new RestClient(Env.API_GAME + "/api/change-coins");
            // The timeout is in milliseconds. Execute is synchronous, so the command's caller
            // waits up to five seconds for a reply.
            client.Timeout = 5000;
            client.AddDefaultHeader("Authorization", "Bearer " + UserModelView.Token);
            var request = new RestRequest(Method.POST);
            // Both form fields are sent with the same Coin value.
            request.AddParameter("money", Coin);
            request.AddParameter("moneyReceive", Coin);
            IRestResponse response = client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                MessageBox.Show("Coins exchanged successfully");
                return;
            }
            // Any status other than 200 is parsed as a JSON object, and its message field is shown
            // to the user.
            JObject jsonObj = JObject.Parse(response.Content);
            MessageBox.Show(jsonObj["message"].ToString());
        }
    }
}
