namespace Launcher.Deployment.Services;

/// <summary>
/// Where the launcher finds its servers and keeps its list of installs; read from launcher.settings.json.
/// </summary>
public sealed class DeploymentOptions
{
    public string AccountServiceBaseUrl { get; set; } = string.Empty;
    public string? UpdateFeedUrl { get; set; }
    public string ContentBaseUrl { get; set; } = string.Empty;
    public string InstallRegistryPath { get; set; } = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Launcher", "installs.json");
}
