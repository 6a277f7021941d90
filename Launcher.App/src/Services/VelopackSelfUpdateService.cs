/*
 * Checks a Velopack feed for a newer launcher and, on request, downloads it, applies it and
 * restarts. Each call builds a fresh UpdateManager from the configured feed URL.
 * ApplyUpdateAndRestartAsync checks the feed again itself, so it does not rely on an earlier
 * IsUpdateAvailableAsync call.
 */
using System.Threading;
using System.Threading.Tasks;
using Launcher.Deployment.Services;
using Velopack;

namespace Launcher.App.Services
{
    public sealed class VelopackSelfUpdateService : ISelfUpdateService
    {
        private readonly DeploymentOptions _options;

        public VelopackSelfUpdateService(DeploymentOptions options)
        {
            _options = options;
        }

        private UpdateManager? CreateManager()
        {
            // A blank feed URL turns self-update off; both public methods then return without
            // doing anything.
            if (string.IsNullOrWhiteSpace(_options.UpdateFeedUrl)) return null;
            return new UpdateManager(_options.UpdateFeedUrl);
        }

        public async Task<bool> IsUpdateAvailableAsync(CancellationToken cancellationToken = default)
        {
            var manager = CreateManager();
            // Returns false when the app is not running from a Velopack installation, because
            // there is nothing to update in place.
            if (manager is null || !manager.IsInstalled) return false;
            var updateInfo = await manager.CheckForUpdatesAsync();
            return updateInfo is not null;
        }

        public async Task ApplyUpdateAndRestartAsync(CancellationToken cancellationToken = default)
        {
            var manager = CreateManager();
            if (manager is null || !manager.IsInstalled) return;
            var updateInfo = await manager.CheckForUpdatesAsync();
            if (updateInfo is null) return;
            await manager.DownloadUpdatesAsync(updateInfo);
            // Applies the downloaded update and restarts the launcher, so the current process ends
            // here.
            manager.ApplyUpdatesAndRestart(updateInfo);
        }
    }
}
