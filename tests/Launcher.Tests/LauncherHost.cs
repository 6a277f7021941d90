/*
 * Builds MainViewModel from the real service classes, which share one HttpClient whose requests
 * reach the backend in memory. Tests steer the picker and the login dialog by setting PickedFolder
 * and NextSession. Each host owns a temporary folder holding the registry file and the default
 * install folder.
 */
using Launcher.Deployment.Services;
using Launcher.ViewModels;
using Launcher.ViewModels.Services;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;

namespace Launcher.Tests;

// Hosts the stand-in backend in process and wires the launcher's services to it as App does;
// it also answers the folder picker and the login dialog in place of the WPF ones.
public sealed class LauncherHost : IFolderPicker, ILoginDialog, IDisposable
{
    private readonly WebApplicationFactory<Program> _backend;
    private readonly string _folder = Directory.CreateTempSubdirectory().FullName;

    public LauncherHost(string? contentFolder = null)
    {
        _backend = new WebApplicationFactory<Program>();
        if (contentFolder is not null)
        {
            // WithWebHostBuilder returns a new factory; the ContentFolder setting replaces the
            // content folder the backend reads from configuration.
            _backend = _backend.WithWebHostBuilder(b => b.UseSetting("ContentFolder", contentFolder));
        }

        Http = _backend.CreateClient();
        Options = new DeploymentOptions
        {
            AccountServiceBaseUrl = "http://localhost",
            ContentBaseUrl = "http://localhost/content",
            InstallRegistryPath = Path.Combine(_folder, "installs.json"),
        };
        AccountClient = new HttpBackendAccountClient(Http, Options);
        PickedFolder = Directory.CreateDirectory(Path.Combine(_folder, "game")).FullName;
    }

    public HttpClient Http { get; }
    public DeploymentOptions Options { get; }
    public HttpBackendAccountClient AccountClient { get; }
    /// <summary>
    /// The same singleton the backend's routes use, so a Grant here changes what /entitlements
    /// returns.
    /// </summary>
    public BackendStore Store => _backend.Services.GetRequiredService<BackendStore>();
    public string? PickedFolder { get; set; }
    public AccountSession? NextSession { get; set; }

    public MainViewModel CreateMain()
    {
        // Each call gets a fresh registry that reads the file, and one InstallService shared by
        // the main view and the install panel.
        var registry = new InstallRegistry(Options);
        var installService = new InstallService(Http, Options, new ManifestService(Http, Options), new PatchDeltaCalculator());
        return new MainViewModel(
            new AccountViewModel(this),
            new GameListViewModel(),
            new BannerViewModel(),
            new InstallPanelViewModel(this, installService, registry),
            new HttpEntitlementQuery(Http, Options),
            registry,
            installService);
    }

    // Registers an account, grants it the given games as a test may, and signs it in through the account view.
    public async Task SignInOwningAsync(MainViewModel main, params string[] gameIds)
    {
        // A random login id keeps repeated sign-ins in one host from hitting the backend's
        // taken-id refusal.
        NextSession = await AccountClient.RegisterAsync($"user{Guid.NewGuid():N}", "pw", null);
        foreach (var gameId in gameIds)
        {
            Store.Grant(NextSession.UserId, gameId);
        }

        await main.Account.LoginCommand.ExecuteAsync(null);
    }

    /// <summary>
    /// The title and initial folder are ignored.
    /// </summary>
    public string? PickFolder(string title, string? initialDirectory = null) => PickedFolder;

    public AccountSession? ShowLogin() => NextSession;

    public void Dispose()
    {
        _backend.Dispose();
        // Also removes the registry file and the default install folder.
        Directory.Delete(_folder, true);
    }
}
