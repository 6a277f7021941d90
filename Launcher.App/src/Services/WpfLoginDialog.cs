/*
 * Shows a modal login window over the main window and returns the session the view model produced,
 * or null.
 */
using System.Windows;
using Launcher.Deployment.Services;
using Launcher.ViewModels;
using Launcher.ViewModels.Services;

namespace Launcher.App.Services
{
    public sealed class WpfLoginDialog : ILoginDialog
    {
        private readonly IBackendAccountClient _client;

        public WpfLoginDialog(IBackendAccountClient client)
        {
            _client = client;
        }

        public AccountSession? ShowLogin()
        {
            // Each call builds a new view model and window, so no login state carries over between
            // attempts.
            var vm = new LoginViewModel(_client);
            var window = new LoginWindow(vm)
            {
                Owner = Application.Current.MainWindow
            };

            // The dialog result is ignored; the outcome is read from the view model's Result after
            // the window closes.
            _ = window.ShowDialog();
            return vm.Result;
        }
    }
}
