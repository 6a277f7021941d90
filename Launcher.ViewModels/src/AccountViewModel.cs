/*
 * Tracks the user's login state and the status text shown for it. The login command asks the
 * dialog for a session, and only a non-null session sets the state and raises LoggedIn. Logout
 * resets both and raises LoggedOut.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Launcher.Deployment.Services;
using Launcher.ViewModels.Services;

namespace Launcher.ViewModels;

// 계정 로그인 상태.
//  - LoginCommand : ILoginDialog로 자격증명을 입력받는다.
//                   LoggedIn 이벤트로 호스트에 알린다. 취소 시 상태 유지.
//  - Logout      : 로그인 해제.
public partial class AccountViewModel : ObservableObject
{
    private readonly ILoginDialog _loginDialog;

    [ObservableProperty]
    private bool _isLoggedIn;

    [ObservableProperty]
    private string _statusMessage = "로그인이 필요합니다";

    [RelayCommand]
    private async Task LoginAsync()
    {
        var session = _loginDialog.ShowLogin();
        // A null session means the dialog was cancelled, so the current state stays unchanged and
        // no event fires.
        if (session is null)
        {
            return;
        }

        IsLoggedIn = true;
        StatusMessage = $"로그인됨 ({session.UserName})";
        if (LoggedIn is not null)
        {
            await LoggedIn(session);
        }
    }

    [RelayCommand]
    private void Logout()
    {
        IsLoggedIn = false;
        StatusMessage = "로그인이 필요합니다";
        LoggedOut?.Invoke();
    }

    public event Func<AccountSession, Task>? LoggedIn;
    public event Action? LoggedOut;

    public AccountViewModel(ILoginDialog loginDialog) => _loginDialog = loginDialog;
}
