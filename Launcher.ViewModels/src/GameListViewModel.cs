using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Launcher.Contracts.Catalog;

namespace Launcher.ViewModels;

// 메인 화면 게임 목록 데이터. 카탈로그(GameCatalogEntry 배열)를 GameListItemViewModel로
// 변환해 바인딩 컬렉션에 채우고, 선택 게임(SelectedGame)이 바뀌면 SelectionChanged로
// 알린다. 소유·설치 여부는 반영 전까진 false.
public partial class GameListViewModel : ObservableObject
{
    public ObservableCollection<GameListItemViewModel> Games { get; } = new();

    [ObservableProperty]
    private GameListItemViewModel? _selectedGame;

    public event Action<GameCatalogEntry?>? SelectionChanged;

    partial void OnSelectedGameChanged(GameListItemViewModel? value)
    {
        SelectionChanged?.Invoke(value?.Entry);
    }

    // 카탈로그를 로드한다. 전 항목을 isOwned=false로 시작하고, 첫 항목을 선택한다.
    public void Load(IEnumerable<GameCatalogEntry> entries)
    {
        // New items replace the old ones, so ownership and install flags must be applied again
        // after every Load.
        Games.Clear();
        foreach (var entry in entries)
        {
            Games.Add(new GameListItemViewModel(entry));
        }

        // Raises SelectionChanged, except when the selection was already null and the catalog is
        // empty.
        SelectedGame = Games.Count > 0 ? Games[0] : null;
    }

    // 소유한 게임 ID 집합을 각 항목 IsOwned에 반영한다.
    public void ApplyOwnership(ISet<string> ownedGameIds)
    {
        foreach (var item in Games)
        {
            // Items missing from the set are reset to false, so pass the complete set. Matching
            // uses the set's own comparer.
            item.IsOwned = ownedGameIds.Contains(item.GameId);
        }
    }

    // 설치된 게임 ID 집합을 각 항목 IsInstalled에 반영한다.
    public void ApplyInstalled(ISet<string> installedGameIds)
    {
        foreach (var item in Games)
        {
            item.IsInstalled = installedGameIds.Contains(item.GameId);
        }
    }
}
