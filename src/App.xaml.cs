using System.Windows;
using ClientLorraDex.Controller;

namespace ClientLorraDex
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // The config comes before any window. SetQRAPI shuts the launcher down itself when it
            // can't be had; the sign-in window is then not opened.
            if (!ApiController.SetQRAPI())
            {
                StartupUri = null;
            }
            base.OnStartup(e);
        }
    }
}
