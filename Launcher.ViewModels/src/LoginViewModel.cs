/*
 * Drives a sign-in dialog with three modes: password sign-in, registration and guest sign-in. The
 * select commands set Mode, and the view's mode flags and submit label are recomputed from it.
 * SubmitAsync calls the backend account client for the current mode, stores the returned session
 * in Result and raises CloseRequested(true). A failure instead shows the exception message and
 * leaves the dialog open. Cancel raises CloseRequested(false).
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Launcher.Deployment.Services;

namespace Launcher.ViewModels;

public enum ELoginMode
{
    Password,
    Register,
    Guest,
}

public partial class LoginViewModel : ObservableObject
{
    private readonly IBackendAccountClient _client;

    public LoginViewModel(IBackendAccountClient client)
    {
        _client = client;
    }

    /// <summary>
    /// Setting Mode also raises change notifications for the five computed properties below; they
    /// have no backing fields, so without these attributes the view would keep showing the previous
    /// mode.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsPasswordMode))]
    [NotifyPropertyChangedFor(nameof(IsRegisterMode))]
    [NotifyPropertyChangedFor(nameof(IsGuestMode))]
    [NotifyPropertyChangedFor(nameof(NeedsPassword))]
    [NotifyPropertyChangedFor(nameof(SubmitLabel))]
    private ELoginMode _mode = ELoginMode.Password;

    public bool IsPasswordMode => Mode == ELoginMode.Password;
    public bool IsRegisterMode => Mode == ELoginMode.Register;
    public bool IsGuestMode => Mode == ELoginMode.Guest;
    /// <summary>
    /// Guest sign-in sends only IdentifyCode, so the password inputs are needed in the other two
    /// modes.
    /// </summary>
    public bool NeedsPassword => Mode != ELoginMode.Guest;
    public string SubmitLabel => Mode switch
    {
        ELoginMode.Register => "회원가입",
        ELoginMode.Guest => "게스트 로그인",
        _ => "로그인",
    };

    [ObservableProperty] private string _loginId = string.Empty;
    [ObservableProperty] private string _password = string.Empty;
    [ObservableProperty] private string _displayName = string.Empty;
    [ObservableProperty] private string _identifyCode = string.Empty;

    [ObservableProperty] private string _statusMessage = string.Empty;
    [ObservableProperty] private bool _isBusy;

    /// <summary>
    /// Assigned only when a submit call completes without throwing, so it stays null after a cancel
    /// or after failed attempts with no earlier success.
    /// </summary>
    public AccountSession? Result { get; private set; }

    /// <summary>
    /// The argument is true after a successful submit and false on cancel.
    /// </summary>
    public event Action<bool>? CloseRequested;

    [RelayCommand]
    private void SelectPasswordMode() { Mode = ELoginMode.Password; }

    [RelayCommand]
    private void SelectRegisterMode() { Mode = ELoginMode.Register; }

    [RelayCommand]
    private void SelectGuestMode() { Mode = ELoginMode.Guest; }

    [RelayCommand]
    private async Task SubmitAsync()
    {
        try
        {
            // IsBusy stays true across the awaited call and is reset in the finally block on both
            // success and failure.
            IsBusy = true;
            StatusMessage = "처리 중...";
            Result = Mode switch
            {
                ELoginMode.Password => await _client.LoginWithPasswordAsync(LoginId, Password),
                ELoginMode.Register => await _client.RegisterAsync(LoginId, Password, string.IsNullOrWhiteSpace(DisplayName) ? null : DisplayName),
                ELoginMode.Guest => await _client.LoginAsync(IdentifyCode),
                _ => throw new InvalidOperationException(),
            };
            // Raised only after Result is assigned, so a handler that closes the dialog can read
            // the session.
            CloseRequested?.Invoke(true);
        }
        catch (Exception ex)
        {
            // Result keeps its previous value, and the dialog stays open for another attempt.
            StatusMessage = ex.Message;
        }
        finally
        {
            IsBusy = false;
        }
    }

    [RelayCommand]
    private void Cancel() => CloseRequested?.Invoke(false);
}
