/*
 * Code-behind for the login dialog. It binds to a LoginViewModel, copies password box text into
 * it, and closes when the view model asks.
 */
using System.Windows;
using Launcher.ViewModels;

namespace Launcher.App
{
    public partial class LoginWindow : Window
    {
        private readonly LoginViewModel _viewModel;

        public LoginWindow(LoginViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
            viewModel.CloseRequested += OnCloseRequested;
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // PasswordBox.Password cannot be data-bound, so it is copied on every change.
            _viewModel.Password = ((System.Windows.Controls.PasswordBox)sender).Password;
        }

        private void OnCloseRequested(bool success)
        {
            // Becomes ShowDialog's return value, although WpfLoginDialog reads the view model's
            // Result instead.
            DialogResult = success;
            Close();
        }
    }
}
