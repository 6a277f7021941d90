/*
 * Abstraction for a folder-selection prompt that returns a path or null.
 */
namespace Launcher.ViewModels.Services;

public interface IFolderPicker
{
    string? PickFolder(string title, string? initialDirectory = null);
}
