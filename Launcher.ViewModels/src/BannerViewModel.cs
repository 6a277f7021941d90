/*
 * Holds the selected game's banner image and homepage URLs for binding. Show copies them from a
 * catalog entry, or blanks both when the entry is null. The homepage command opens the URL.
 */
using System.Diagnostics;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Launcher.Contracts.Catalog;

namespace Launcher.ViewModels;

// 상단 배너 데이터. 선택된 게임의 배너 이미지/홈페이지 URL을 바인딩에 제공하고,
// 홈페이지 클릭 시 기본 브라우저로 연다.
public partial class BannerViewModel : ObservableObject
{
    [ObservableProperty]
    private string _bannerImageUrl = string.Empty;

    [ObservableProperty]
    private string _homepageUrl = string.Empty;

    [RelayCommand]
    private void OpenHomepage()
    {
        if (string.IsNullOrWhiteSpace(HomepageUrl))
        {
            return;
        }

        // With shell execute on, the OS opens the URL in its default handler.
        Process.Start(new ProcessStartInfo(HomepageUrl) { UseShellExecute = true });
    }

    public BannerViewModel()
    {
    }

    public void Show(GameCatalogEntry? entry)
    {
        BannerImageUrl = entry?.BannerImageUrl ?? string.Empty;
        HomepageUrl = entry?.HomepageUrl ?? string.Empty;
    }
}
