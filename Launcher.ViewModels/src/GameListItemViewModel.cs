using CommunityToolkit.Mvvm.ComponentModel;
using Launcher.Contracts.Catalog;

namespace Launcher.ViewModels;

// 게임 한 항목의 표시용 ViewModel. 카탈로그(GameCatalogEntry)를 감싸 바인딩에 쓰이는
// 표시 속성(아이콘/이름/선택·소유·설치 여부)을 노출한다. 소유/설치 여부는 반영 전까지 false.
public partial class GameListItemViewModel : ObservableObject
{
    /// <summary>
    /// The wrapped entry never changes, so the pass-through properties below raise no change
    /// notifications.
    /// </summary>
    public GameCatalogEntry Entry { get; }

    public string GameId => Entry.GameId;
    public string DisplayName => Entry.DisplayName;
    public string IconImageUrl => Entry.IconImageUrl;

    [ObservableProperty]
    private bool _isSelected;

    /// <summary>
    /// Stays false until GameListViewModel.ApplyOwnership or ApplyInstalled sets it.
    /// </summary>
    [ObservableProperty]
    private bool _isOwned;

    [ObservableProperty]
    private bool _isInstalled;

    public GameListItemViewModel(GameCatalogEntry entry)
    {
        Entry = entry;
    }
}
