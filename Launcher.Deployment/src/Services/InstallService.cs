/*
 * InstallAsync fetches the channel's manifest and loads the copy that the last completed install
 * saved in the folder, if there is one. IPatchDeltaCalculator compares the two; InstallAsync
 * deletes what it lists, downloads the rest, and saves the new manifest last. IsInstalled only
 * checks for that saved file.
 */
using System.Text.Json;
using Launcher.Contracts.Catalog;

namespace Launcher.Deployment.Services;

public interface IInstallService
{
    Task InstallAsync(string gameId, EReleaseChannel channel, string installPath);
    bool IsInstalled(string installPath);
}

/// <summary>
/// Installs or updates a game in a folder. The manifest of the last install is kept in the folder, so an
/// update downloads only what changed and deletes what the new manifest no longer lists.
/// </summary>
public sealed class InstallService : IInstallService
{
    private const string KeptManifestName = ".launcher-manifest.json";

    private readonly HttpClient _http;
    private readonly DeploymentOptions _options;
    private readonly IManifestService _manifests;
    private readonly IPatchDeltaCalculator _deltaCalculator;

    public InstallService(HttpClient http, DeploymentOptions options, IManifestService manifests, IPatchDeltaCalculator deltaCalculator)
    {
        _http = http;
        _options = options;
        _manifests = manifests;
        _deltaCalculator = deltaCalculator;
    }

    public async Task InstallAsync(string gameId, EReleaseChannel channel, string installPath)
    {
        // Fetched before the folder is touched, so a failed fetch, such as a 404, throws and
        // leaves the folder as it was.
        var target = await _manifests.GetManifestAsync(gameId, channel);
        var keptManifestPath = Path.Combine(installPath, KeptManifestName);
        var installed = File.Exists(keptManifestPath)
            ? JsonSerializer.Deserialize<GameManifest>(await File.ReadAllTextAsync(keptManifestPath), DeploymentJson.Options)
            : null;

        var delta = _deltaCalculator.Calculate(installed, target);
        foreach (var path in delta.ToDelete)
        {
            File.Delete(Path.Combine(installPath, path));
        }

        foreach (var file in delta.ToDownload)
        {
            var destination = Path.Combine(installPath, file.Path);
            // Manifest paths can name subfolders, such as data/a.bin, so the parent folder is
            // created before writing.
            Directory.CreateDirectory(Path.GetDirectoryName(destination)!);
            // The channel prints as its enum name, so channel Test of game arpg fetches
            // ContentBaseUrl/arpg/Test/kept.txt; each file is held whole in memory.
            var bytes = await _http.GetByteArrayAsync($"{_options.ContentBaseUrl}/{gameId}/{channel}/{file.Path}");
            await File.WriteAllBytesAsync(destination, bytes);
        }

        // Written only after every download succeeded: if one throws, the old manifest stays, so
        // the next run compares against it again and refetches.
        await File.WriteAllTextAsync(keptManifestPath, JsonSerializer.Serialize(target, DeploymentJson.Options));
    }

    public bool IsInstalled(string installPath) => File.Exists(Path.Combine(installPath, KeptManifestName));
}
