/*
 * Coordinates the launcher's main screen: the game list, banner and install panel, following the
 * account's sign-in state. The constructor attaches handlers to the child view models, loads a
 * fixed two-game catalog and marks installed games. Sign-in stores the session, hands it to the
 * install panel, then queries owned game ids and pushes them to the list. Sign-out clears both.
 * Each ownership change re-runs the selection handler, so the banner and install panel reflect
 * whether the selected game is owned.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using Launcher.Contracts.Catalog;
using Launcher.Deployment.Services;

namespace Launcher.ViewModels;

public partial class MainViewModel : ObservableObject
{
    private readonly IEntitlementQuery _entitlements;
    private readonly IInstallRegistry _registry;
    private readonly IInstallService _installService;
    /// <summary>
    /// The current session. OnLoggedInAsync compares against it by reference to tell whether an
    /// entitlement result still belongs to the signed-in user.
    /// </summary>
    private AccountSession? _session;

    public AccountViewModel Account { get; }
    public GameListViewModel GameList { get; }
    public BannerViewModel Banner { get; }
    public InstallPanelViewModel InstallPanel { get; }

    /// <summary>
    /// Replaced with a new set on each change rather than modified in place. It is empty until an
    /// ownership query succeeds.
    /// </summary>
    private HashSet<string> _ownedGameIds = new();

    public MainViewModel(
        AccountViewModel account,
        GameListViewModel gameList,
        BannerViewModel banner,
        InstallPanelViewModel installPanel,
        IEntitlementQuery entitlements,
        IInstallRegistry registry,
        IInstallService installService)
    {
        Account = account;
        GameList = gameList;
        Banner = banner;
        InstallPanel = installPanel;
        _entitlements = entitlements;
        _registry = registry;
        _installService = installService;

        // The handlers are attached before the catalog is loaded, so any event raised during
        // loading already reaches them.
        GameList.SelectionChanged += OnGameSelectionChanged;
        Account.LoggedIn += OnLoggedInAsync;
        Account.LoggedOut += OnLoggedOut;
        InstallPanel.InstalledStateChanged += RefreshInstalledBadges;

        GameList.Load(GetPlaceholderCatalog());
        // Computes the badges once at startup; later refreshes come through
        // InstallPanel.InstalledStateChanged.
        RefreshInstalledBadges();
    }

    private void RefreshInstalledBadges()
    {
        // A registry entry counts only if the install service confirms its value as installed. For
        // example, if the registry holds arpg and turnrpg but only arpg passes the check, the list
        // receives {"arpg"}.
        HashSet<string> installedIds = _registry.All
            .Where(kv => _installService.IsInstalled(kv.Value))
            .Select(kv => kv.Key)
            .ToHashSet();
        GameList.ApplyInstalled(installedIds);
    }

    private void OnLoggedOut()
    {
        _session = null;
        _ownedGameIds = new HashSet<string>();
        GameList.ApplyOwnership(_ownedGameIds);
        InstallPanel.SetSession(null);
        // Re-evaluates the current selection so the install panel shows it as not owned and
        // without a session.
        OnGameSelectionChanged(GameList.SelectedGame?.Entry);
    }

    private async Task OnLoggedInAsync(AccountSession session)
    {
        _session = session;
        // The panel gets the session before the query, so it has it even if the query fails.
        InstallPanel.SetSession(session);
        try
        {
            IReadOnlyList<string> owned = await _entitlements.GetOwnedGameIdsAsync(session.UserId);
            // A sign-out, or a sign-in as someone else, while the query ran makes this result stale.
            if (_session != session) return;
            _ownedGameIds = owned.ToHashSet();
            GameList.ApplyOwnership(_ownedGameIds);
            OnGameSelectionChanged(GameList.SelectedGame?.Entry);
        }
        catch
        {
            // The same staleness check as the success path, so a failure for an earlier session
            // cannot clear ownership loaded for a newer one.
            if (_session != session) return;
            // Query errors are swallowed and ownership becomes empty, so the list and the current
            // selection report the games as not owned.
            _ownedGameIds = new HashSet<string>();
            GameList.ApplyOwnership(_ownedGameIds);
            OnGameSelectionChanged(GameList.SelectedGame?.Entry);
        }
    }

    private void OnGameSelectionChanged(GameCatalogEntry? entry)
    {
        Banner.Show(entry);
        // A null entry counts as not owned. With owned ids {"arpg"}, selecting turnrpg gives
        // false.
        bool ownsGame = entry is not null && _ownedGameIds.Contains(entry.GameId);
        InstallPanel.SetGame(entry, ownsGame);
    }

    /// <summary>
    /// Fixed entries: arpg offers only the Test channel, and turnrpg offers only Stable. As an
    /// iterator, it builds new entry objects on each enumeration.
    /// </summary>
    private static IEnumerable<GameCatalogEntry> GetPlaceholderCatalog()
    {
        yield return new GameCatalogEntry
        {
            GameId = "arpg",
            DisplayName = "ARPG (가제)",
            AvailableChannels = { EReleaseChannel.Test },
        };
        yield return new GameCatalogEntry
        {
            GameId = "turnrpg",
            DisplayName = "Turn RPG (가제)",
            AvailableChannels = { EReleaseChannel.Stable },
        };
    }
}
