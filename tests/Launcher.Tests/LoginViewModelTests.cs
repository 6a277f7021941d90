/*
 * Drives LoginViewModel through registration, password login and guest login against the backend,
 * then through a wrong password.
 */
using Launcher.ViewModels;
using Xunit;

namespace Launcher.Tests;

public class LoginViewModelTests
{
    [Fact]
    public async Task EachModeGivesASessionAndARefusalShowsTheServersText()
    {
        using var host = new LauncherHost();
        var register = new LoginViewModel(host.AccountClient) { Mode = ELoginMode.Register, LoginId = "kim", Password = "pw", DisplayName = "김철수" };
        await register.SubmitCommand.ExecuteAsync(null);
        // The given display name becomes the user name.
        Assert.Equal("김철수", register.Result!.UserName);

        var login = new LoginViewModel(host.AccountClient) { LoginId = "kim", Password = "pw" };
        await login.SubmitCommand.ExecuteAsync(null);
        // AccountSession is a record, so equality compares id and name: the same account came
        // back.
        Assert.Equal(register.Result, login.Result);

        var guest = new LoginViewModel(host.AccountClient) { Mode = ELoginMode.Guest, IdentifyCode = "device-1" };
        await guest.SubmitCommand.ExecuteAsync(null);
        // The guest gets its own new user id.
        Assert.NotEqual(register.Result.UserId, guest.Result!.UserId);

        bool? closed = null;
        var wrong = new LoginViewModel(host.AccountClient) { LoginId = "kim", Password = "wrong" };
        wrong.CloseRequested += success => closed = success;
        await wrong.SubmitCommand.ExecuteAsync(null);
        // The backend's 401 body text reaches StatusMessage through the client's exception.
        Assert.Equal("아이디 또는 비밀번호가 올바르지 않습니다", wrong.StatusMessage);
        Assert.False(wrong.IsBusy);
        Assert.Null(wrong.Result);
        // A refusal never raises CloseRequested.
        Assert.Null(closed);
    }
}
