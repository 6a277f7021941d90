/*
 * Declares a cancellable update check and a cancellable apply-then-restart step.
 */
namespace Launcher.Deployment.Services;

public interface ISelfUpdateService
{
    Task<bool> IsUpdateAvailableAsync(CancellationToken cancellationToken = default);
    Task ApplyUpdateAndRestartAsync(CancellationToken cancellationToken = default);
}
