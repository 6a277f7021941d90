/*
 * Starts the launcher. It hands control to Velopack's startup hook, builds the
 * dependency-injection container and shows the main window resolved from it. It then checks for a
 * launcher update in the background. Deployment options come from a bundled JSON settings file
 * when that file parses, and from built-in defaults otherwise. The container owns the registered
 * singletons and is disposed on exit.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Launcher.App.Services;
using Launcher.Deployment;
using Launcher.Deployment.Services;
using Launcher.ViewModels;
using Launcher.ViewModels.Services;
using Microsoft.Extensions.DependencyInjection;
using Velopack;

namespace Launcher.App
{
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// Assigned in OnStartup before any other member reads it; the null! only silences the
        /// nullable warning until then.
        /// </summary>
        private ServiceProvider _services = null!;

        protected override void OnStartup(System.Windows.StartupEventArgs e)
        {
            // Velopack's hook runs before anything else so it can act on install or update
            // launches, which may end the process before any window exists.
            VelopackApp.Build().Run();
            base.OnStartup(e);

            var services = new ServiceCollection();
            ConfigureServices(services);
            _services = services.BuildServiceProvider();

            _services.GetRequiredService<MainWindow>().Show();
            // Not awaited, so the window stays responsive while the check runs; the method catches
            // its own exceptions, so none go unobserved.
            _ = CheckForSelfUpdateAsync();
        }

        private async Task CheckForSelfUpdateAsync()
        {
            try
            {
                var updater = _services.GetRequiredService<ISelfUpdateService>();
                if (await updater.IsUpdateAvailableAsync())
                {
                    // Downloads and applies the update, then restarts the app.
                    await updater.ApplyUpdateAndRestartAsync();
                }
            }
            catch
            {
                // Non-fatal: launcher must start even if update check fails.
            }
        }

        private static void ConfigureServices(IServiceCollection services)
        {
            // Options are read once here, and every service that takes DeploymentOptions shares
            // the same instance.
            services.AddSingleton(LoadDeploymentOptions());
            // One HttpClient is shared by all HTTP-based services, and the container disposes it.
            services.AddSingleton<HttpClient>();
            services.AddSingleton<IPatchDeltaCalculator, PatchDeltaCalculator>();
            services.AddSingleton<IManifestService, ManifestService>();
            services.AddSingleton<IInstallService, InstallService>();
            services.AddSingleton<IInstallRegistry, InstallRegistry>();
            services.AddSingleton<ISelfUpdateService, VelopackSelfUpdateService>();
            services.AddSingleton<IBackendAccountClient, HttpBackendAccountClient>();
            services.AddSingleton<IEntitlementQuery, HttpEntitlementQuery>();
            services.AddSingleton<IFolderPicker, WpfFolderPicker>();
            services.AddSingleton<ILoginDialog, WpfLoginDialog>();
            // View models and windows are transient, so each resolution builds new instances over
            // the shared singleton services.
            services.AddTransient<AccountViewModel>();
            services.AddTransient<GameListViewModel>();
            services.AddTransient<BannerViewModel>();
            services.AddTransient<InstallPanelViewModel>();
            services.AddTransient<MainViewModel>();
            services.AddTransient<MainWindow>();
        }

        /// <summary>
        /// Returns the deserialized options, or the defaults when the file is missing, cannot be
        /// read or parsed, or holds a JSON null.
        /// </summary>
        private static DeploymentOptions LoadDeploymentOptions()
        {
            // Bundled settings (defaults shipped with the app)
            var bundled = Path.Combine(AppContext.BaseDirectory, "launcher.settings.json");
            if (File.Exists(bundled))
            {
                try
                {
                    var json = File.ReadAllText(bundled);
                    var opts = JsonSerializer.Deserialize<DeploymentOptions>(json, DeploymentJson.Options);
                    if (opts != null) return opts;
                }
                catch
                {
                    // Fall through to defaults if file is malformed.
                }
            }

            // Only the account service URL is set here; every other option keeps its default
            // initializer value.
            return new DeploymentOptions
            {
                AccountServiceBaseUrl = "https://203.0.113.10:5080"
            };
        }

        protected override void OnExit(System.Windows.ExitEventArgs e)
        {
            // Disposing the provider also disposes the disposable singletons it created.
            _services?.Dispose();
            base.OnExit(e);
        }
    }
}
