/*
 * Holds a top-up amount and the current user, and when the ShowQR command runs it composes a QR
 * code address that bound views can display. Nothing is sent over the network here; only the
 * string is built.
 */
using System.Windows;
using System.Windows.Input;
using RestSharp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace ClientLorraDex.ViewModels
{
    public class AutoBankViewModel : ViewModelBase
    {
        private int _coin;
        public int Coin
        {
            get => _coin;
            set
            {
                _coin = value;
                OnPropertyChanged(nameof(Coin));
            }
        }

        private string _qrCode;
        public string QRCode
        {
            get => _qrCode;
            set
            {
                _qrCode = value;
                OnPropertyChanged(nameof(QRCode));
            }
        }

        private UserModelView _userModelView;
        public UserModelView UserModelView
        {
            get => _userModelView;
            set
            {
                _userModelView = value;
                OnPropertyChanged(nameof(UserModelView));
            }
        }


        public ICommand ShowQR { get; }
        public AutoBankViewModel() 
        {
            UserModelView = new UserModelView();

            ShowQR = new ViewModelCommand(ExecuteShowQRCommand);
        }


        private void ExecuteShowQRCommand(object obj)
        {
            // Puts Coin in as the amount and appends the user's id straight after the bank code as
            // the transfer note, e.g. Coin 50000 and id 7 give amount=50000 and an addInfo ending
            // in 7. UserModelView.User must already be set.
            QRCode = $"{Env.API_ENDPOINT_BANK}&amount={ Coin }&addInfo={Env.CODE_BANK}{ UserModelView.User.id }";
        }
    }
}
