/*
 * Main window bound to MainViewModel; once it has loaded, it starts the login flow if no account
 * is signed in.
 */
using System.Windows;
using Launcher.ViewModels;

namespace Launcher.App
{
    public partial class MainWindow : Window
    {
        public MainWindow(MainViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            // Waiting for Loaded means the window is already shown and can own the modal login
            // dialog.
            Loaded += (_, _) =>
            {
                if (!viewModel.Account.IsLoggedIn)
                {
                    viewModel.Account.LoginCommand.Execute(null);
                }
            };
        }
    }
}
