/*
 * Shows the WPF folder dialog and returns the chosen path, or null when the user cancels.
 */
using Launcher.ViewModels.Services;
using Microsoft.Win32;

namespace Launcher.App.Services
{
    public sealed class WpfFolderPicker : IFolderPicker
    {
        public string? PickFolder(string title, string? initialDirectory = null)
        {
            var dialog = new OpenFolderDialog
            {
                Title = title
            };

            // A blank initial directory is left unset, so the dialog opens at its own default
            // location.
            if (!string.IsNullOrWhiteSpace(initialDirectory))
            {
                dialog.InitialDirectory = initialDirectory;
            }

            // ShowDialog returns a nullable bool; only true counts as a choice.
            return dialog.ShowDialog() == true ? dialog.FolderName : null;
        }
    }
}
