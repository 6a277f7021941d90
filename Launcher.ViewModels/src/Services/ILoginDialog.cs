/*
 * Abstraction for showing a login prompt that returns a session or null.
 */
using Launcher.Deployment.Services;

namespace Launcher.ViewModels.Services;

public interface ILoginDialog
{
    AccountSession? ShowLogin();
}
