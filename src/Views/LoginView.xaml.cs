/*
 * Code-behind of the sign-in view; it only loads its XAML.
 */
namespace ClientLorraDex.Views
{
    public partial class LoginView
    {
        public LoginView() => InitializeComponent();
    }
}
