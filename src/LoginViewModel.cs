/*
 * Backs the login form. Bound properties raise PropertyChanged, and LoginCommand runs
 * ExecuteLogin. ExecuteLogin checks the input, sends the e-mail, password and a device code to
 * ApiClient, stores the session through SessionStore and then calls LoginCallback. ErrorMessage
 * and IsLoginButtonEnabled are how the form sees a failed or running attempt.
 */
using System;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Windows.Input;
using Debug = System.Diagnostics.Debug;

public sealed partial class LoginViewModel : System.ComponentModel.INotifyPropertyChanged
{
    private bool _isLoginButtonEnabled = true;
    private string _email;
    private string _password;
    private string _errorMessage;
    private bool _isAgreementChecked;
    private readonly ICommand _loginCommand;
    private Action _loginCallback;
    private Action<string> _onPasswordChanged;

    public LoginViewModel()
    {
        _loginCommand = new RelayCommand(ExecuteLogin, null);
    }

    public string Email
    {
        get => _email;
        set
        {
            _email = value;
            OnPropertyChanged(nameof(Email));
        }
    }

    public string Password
    {
        get => _password;
        set
        {
            _password = value;
            OnPropertyChanged(nameof(Password));
            // After its change event, the setter also hands each new password to
            // _onPasswordChanged when that delegate is set.
            _onPasswordChanged?.Invoke(_password);
        }
    }

    public string ErrorMessage
    {
        get => _errorMessage;
        set
        {
            _errorMessage = value;
            OnPropertyChanged(nameof(ErrorMessage));
        }
    }

    public bool IsAgreementChecked
    {
        get => _isAgreementChecked;
        set
        {
            _isAgreementChecked = value;
            OnPropertyChanged(nameof(IsAgreementChecked));
        }
    }

    public bool IsLoginButtonEnabled
    {
        get => _isLoginButtonEnabled;
        set
        {
            _isLoginButtonEnabled = value;
            OnPropertyChanged(nameof(IsLoginButtonEnabled));
        }
    }

    public ICommand LoginCommand => _loginCommand;

    public Action LoginCallback
    {
        set => _loginCallback = value;
        get => _loginCallback;
    }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    private void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// This is async void, so no caller awaits it. Every exception is therefore caught inside, and
    /// the finally block always re-enables the button.
    /// </summary>
    private async void ExecuteLogin(object obj)
    {
        // The checks run in this order, so with an empty e-mail and an unticked box only the input
        // message shows.
        if (string.IsNullOrEmpty(Email) || string.IsNullOrEmpty(Password))
        {
            ErrorMessage = "请输入邮箱和密码";
            return;
        }
        if (!IsAgreementChecked)
        {
            ErrorMessage = "请先阅读并勾选用户协议";
            return;
        }

        // Disables the button and clears any earlier error before the request. The button stays
        // disabled until the finally block runs.
        IsLoginButtonEnabled = false;
        ErrorMessage = string.Empty;

        try
        {
            // The builder's capacity is passed as the buffer size the native call may fill, and
            // the filled text becomes the device code.
            var deviceCode = new StringBuilder(49);
            NativeMethods.GetMachineId(deviceCode, deviceCode.Capacity);
            var loginResult = await ApiClient.PostRequestAsync(Email, Password, deviceCode.ToString());

            SessionStore.Email = Email;
            // Replace removes every occurrence of the prefix, so "license-model-abc123" becomes
            // "abc123". A token without the prefix is kept whole.
            SessionStore.TokenString = loginResult.Token.Replace("license-model-", string.Empty);
            SessionStore.IsLoginToken = true;
            // Stores the output of ByteConstants.EncryptString, not the typed text. HasTokenData
            // marks it as present for a later automatic sign-in.
            SessionStore.TokenData = ByteConstants.EncryptString(Password);
            SessionStore.HasTokenData = true;
            // The session is saved before the callback, so the file is already written when the
            // callback runs.
            SessionStore.Save();
            _loginCallback?.Invoke();
        }
        catch (HttpRequestException httpEx)
        {
            Logger.LogError(("登录请求失败: " + httpEx.Message), "ExecuteLogin", 118, "I:\\Code\\EFB-Interface-Server\\client\\LoginViewModel.cs");
            ErrorMessage = httpEx.Message;
        }
        catch (Exception ex)
        {
            Logger.LogError(("登录请求失败: " + ex.Message), "ExecuteLogin", 123, "I:\\Code\\EFB-Interface-Server\\client\\LoginViewModel.cs");
            ErrorMessage = ex.Message;
        }
        finally
        {
            IsLoginButtonEnabled = true;
        }
    }
}
