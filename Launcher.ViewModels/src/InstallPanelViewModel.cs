/*
 * The host passes the session and the selected game in through SetSession and SetGame, and each
 * call makes InstallCommand recheck CanInstall so bound buttons follow. Running the command
 * resolves a folder, calls the install service with the game's first channel, and records the
 * folder only after that call returns.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Launcher.Contracts.Catalog;
using Launcher.Deployment.Services;
using Launcher.ViewModels.Services;

namespace Launcher.ViewModels;

// 선택 게임의 설치/업데이트 패널. 로그인 상태이고 게임을 소유했을 때만 설치할 수 있다.
//  - 등록된 설치 폴더가 있으면 그 자리에서 업데이트, 없으면 IFolderPicker로 폴더를 묻는다.
//  - 설치가 끝나면 InstalledStateChanged로 호스트에 알린다. 오류는 StatusMessage로 보인다.
public partial class InstallPanelViewModel : ObservableObject
{
    private readonly IFolderPicker _folderPicker;
    private readonly IInstallService _installService;
    private readonly IInstallRegistry _registry;
    private AccountSession? _session;
    private GameCatalogEntry? _game;
    private bool _ownsGame;

    [ObservableProperty]
    private string _statusMessage = string.Empty;

    public event Action? InstalledStateChanged;

    public InstallPanelViewModel(IFolderPicker folderPicker, IInstallService installService, IInstallRegistry registry)
    {
        _folderPicker = folderPicker;
        _installService = installService;
        _registry = registry;
    }

    public void SetSession(AccountSession? session)
    {
        _session = session;
        InstallCommand.NotifyCanExecuteChanged();
    }

    public void SetGame(GameCatalogEntry? game, bool ownsGame)
    {
        _game = game;
        _ownsGame = ownsGame;
        InstallCommand.NotifyCanExecuteChanged();
    }

    private bool CanInstall() => _session is not null && _game is not null && _ownsGame;

    /// <summary>
    /// Generates InstallCommand as an async command; by default it also reports that it cannot
    /// execute while a run is still going.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanInstall))]
    private async Task InstallAsync()
    {
        // Copied once, so a SetGame during the await does not change which game is installed or
        // registered.
        GameCatalogEntry game = _game!;
        if (!_registry.All.TryGetValue(game.GameId, out string? installPath))
        {
            // Null means the picker was cancelled; returning here leaves StatusMessage as it was.
            installPath = _folderPicker.PickFolder($"{game.DisplayName} 설치 폴더 선택");
            if (installPath is null)
            {
                return;
            }
        }

        try
        {
            StatusMessage = "설치 중...";
            // An empty channel list throws here, inside the try, so its message is shown.
            await _installService.InstallAsync(game.GameId, game.AvailableChannels[0], installPath);
            // A failed first install records no folder, so the next attempt asks for one again.
            _registry.Register(game.GameId, installPath);
            StatusMessage = "설치 완료";
            InstalledStateChanged?.Invoke();
        }
        catch (Exception ex)
        {
            StatusMessage = ex.Message;
        }
    }
}
