/*
 * Main window shown after sign-in. It binds itself and its three parts to view models that all
 * share one UserModelView, so token and profile are the same everywhere. Its buttons open the Zalo
 * and Facebook links from Env, or a modal dialog.
 */
using System.Diagnostics;
using System.Windows;
using ClientLorraDex.ViewModels;

namespace ClientLorraDex.Views
{
    public partial class MainWindow
    {
        public MainWindow(UserModelView userModelView)
        {
            InitializeComponent();
            DataContext = userModelView;
            // Setting UserModelView on ChangeCoinViewModel also copies the balance into CurrentCoin.
            ServersPart.DataContext = new ServerListViewModel { UserModelView = userModelView };
            TopUpPart.DataContext = new AutoBankViewModel { UserModelView = userModelView };
            ChangeCoinPart.DataContext = new ChangeCoinViewModel { UserModelView = userModelView };
        }

        void Zalo_Click(object sender, RoutedEventArgs e)
        {
            // UseShellExecute lets the shell open a URL in its default handler instead of running
            // it as a program.
            Process.Start(new ProcessStartInfo(Env.ZALO) { UseShellExecute = true });
        }

        void Facebook_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(new ProcessStartInfo(Env.FACEBOOK) { UseShellExecute = true });
        }

        void Network_Click(object sender, RoutedEventArgs e)
        {
            new CustomDialog { Owner = this }.ShowDialog();
        }
    }
}
