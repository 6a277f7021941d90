/*
 * Keeps a map from game id to install folder as one JSON object. The path is made absolute once,
 * and the file is loaded only if it exists, else the map starts empty; Register replaces any
 * earlier folder for that id and rewrites the whole file.
 */
using System.Text.Json;

namespace Launcher.Deployment.Services;

public interface IInstallRegistry
{
    IReadOnlyDictionary<string, string> All { get; }
    void Register(string gameId, string installPath);
}

/// <summary>
/// Game id to install folder, kept as a JSON file at InstallRegistryPath: read once, written on every Register.
/// </summary>
public sealed class InstallRegistry : IInstallRegistry
{
    private readonly string _path;
    private readonly Dictionary<string, string> _installs;

    public InstallRegistry(DeploymentOptions options)
    {
        _path = Path.GetFullPath(options.InstallRegistryPath);
        _installs = File.Exists(_path)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_path), DeploymentJson.Options)!
            : new();
    }

    /// <summary>
    /// The live map: a Register on this instance shows at once, but another instance's writes
    /// appear only after a new instance reloads the file.
    /// </summary>
    public IReadOnlyDictionary<string, string> All => _installs;

    public void Register(string gameId, string installPath)
    {
        _installs[gameId] = installPath;
        Directory.CreateDirectory(Path.GetDirectoryName(_path)!);
        File.WriteAllText(_path, JsonSerializer.Serialize(_installs, DeploymentJson.Options));
    }
}
