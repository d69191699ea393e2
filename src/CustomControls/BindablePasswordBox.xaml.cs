/*
 * Wraps a PasswordBox so its contents can be data-bound: each edit in the inner box pushes its
 * SecureString into the Password dependency property, and nothing copies a Password set from
 * outside back into txtPassword.
 */
using System.Security;
using System.Windows;
using System.Windows.Controls;

namespace ClientLorraDex.CustomControls
{
    public partial class BindablePasswordBox : UserControl
    {
        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.Register(nameof(Password), typeof(SecureString), typeof(BindablePasswordBox));

        public SecureString Password
        {
            get => (SecureString)GetValue(PasswordProperty);
            set => SetValue(PasswordProperty, value);
        }

        public BindablePasswordBox()
        {
            InitializeComponent();
            txtPassword.PasswordChanged += OnPasswordChanged;
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            Password = txtPassword.SecurePassword;
        }
    }
}
