namespace Launcher.Deployment.Services;

public sealed record PatchDelta(IReadOnlyList<ManifestFile> ToDownload, IReadOnlyList<string> ToDelete);

public interface IPatchDeltaCalculator
{
    PatchDelta Calculate(GameManifest? installed, GameManifest target);
}

/// <summary>
/// Files new in the target or with another hash are downloaded; paths gone from the target are deleted.
/// With nothing installed, everything is downloaded.
/// </summary>
public sealed class PatchDeltaCalculator : IPatchDeltaCalculator
{
    public PatchDelta Calculate(GameManifest? installed, GameManifest target)
    {
        var installedHashes = installed?.Files.ToDictionary(f => f.Path, f => f.Sha256) ?? new();
        var targetPaths = target.Files.Select(f => f.Path).ToHashSet();
        var toDownload = target.Files
            .Where(f => !installedHashes.TryGetValue(f.Path, out var hash) || hash != f.Sha256)
            .ToList();
        var toDelete = installedHashes.Keys.Where(path => !targetPaths.Contains(path)).ToList();
        return new PatchDelta(toDownload, toDelete);
    }
}
