/*
 * Holds the main window's state. The connection flags, the login-page flag and the
 * installer-update flag drive the derived Show properties. Three commands open the update target,
 * open the feedback address, or log out. Setters that feed a derived property also raise a change
 * event for it, because the derived getters have no field of their own. The constructor sets the
 * starting state through the setters, so the events fire then too.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Input;

public sealed partial class MainViewModel : INotifyPropertyChanged
{
    private bool _isLoginPage;
    private bool _installerHasUpdate;
    private bool _isServerConnected;
    private bool _isMSFSConnected;
    private string _installerDownloadPath;
    private string _feedbackUrl;
    private Action _logoutCallback;
    private readonly ICommand _updateCommand;
    private readonly ICommand _feedbackCommand;
    private readonly ICommand _logoutCommand;

    public MainViewModel()
    {
        _updateCommand = new RelayCommand(ExecuteUpdate, null);
        _feedbackCommand = new RelayCommand(ExecuteFeedback, null);
        _logoutCommand = new RelayCommand(ExecuteLogout, null);
        // Starts on the login page, so ShowFeedbackButton and ShowLogoutButton begin false, and
        // FeedbackUrl begins empty.
        IsLoginPage = true;
        InstallerHasUpdate = false;
        IsServerConnected = false;
        IsMSFSConnected = false;
        FeedbackUrl = "";
    }

    public bool IsServerConnected
    {
        get => _isServerConnected;
        set
        {
            _isServerConnected = value;
            OnPropertyChanged(nameof(IsServerConnected));
        }
    }

    public bool IsMSFSConnected
    {
        get => _isMSFSConnected;
        set
        {
            _isMSFSConnected = value;
            OnPropertyChanged(nameof(IsMSFSConnected));
        }
    }

    /// <summary>
    /// Also notifies ShowFeedbackButton and ShowLogoutButton. Without those events, bound views
    /// would keep showing stale button visibility.
    /// </summary>
    public bool IsLoginPage
    {
        get => _isLoginPage;
        set
        {
            _isLoginPage = value;
            OnPropertyChanged(nameof(IsLoginPage));
            OnPropertyChanged(nameof(ShowFeedbackButton));
            OnPropertyChanged(nameof(ShowLogoutButton));
        }
    }

    /// <summary>
    /// Also notifies ShowUpdateButton, which mirrors this value.
    /// </summary>
    public bool InstallerHasUpdate
    {
        get => _installerHasUpdate;
        set
        {
            _installerHasUpdate = value;
            OnPropertyChanged(nameof(InstallerHasUpdate));
            OnPropertyChanged(nameof(ShowUpdateButton));
        }
    }

    public string InstallerDownloadPath
    {
        get => _installerDownloadPath;
        set
        {
            _installerDownloadPath = value;
            OnPropertyChanged(nameof(InstallerDownloadPath));
        }
    }

    public string FeedbackUrl
    {
        get => _feedbackUrl;
        set
        {
            _feedbackUrl = value;
            OnPropertyChanged(nameof(FeedbackUrl));
        }
    }

    /// <summary>
    /// Both are the inverse of IsLoginPage: they are hidden while the login page is showing and
    /// shown otherwise.
    /// </summary>
    public bool ShowFeedbackButton => !IsLoginPage;

    public bool ShowLogoutButton => !IsLoginPage;

    public bool ShowUpdateButton => InstallerHasUpdate;

    public Action LogoutCallback
    {
        get => _logoutCallback;
        set => _logoutCallback = value;
    }

    public ICommand UpdateCommand => _updateCommand;

    public ICommand FeedbackCommand => _feedbackCommand;

    public ICommand LogoutCommand => _logoutCommand;

    public event PropertyChangedEventHandler PropertyChanged;

    private void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Opens the installer's download path in the default browser.
    /// </summary>
    private void ExecuteUpdate(object parameter)
    {
        // With UseShellExecute set to true, the shell opens the URL or file path with its
        // registered handler. InstallerDownloadPath must hold a target by the time this runs.
        Process.Start(new ProcessStartInfo(InstallerDownloadPath) { UseShellExecute = true });
    }

    private void ExecuteFeedback(object parameter)
    {
        // FeedbackUrl starts empty, so it must be set before this command is run.
        Process.Start(new ProcessStartInfo(FeedbackUrl) { UseShellExecute = true });
    }

    /// <summary>
    /// Forgets the saved password, so the next start does not sign in by itself, then hands on to
    /// the window.
    /// </summary>
    private void ExecuteLogout(object parameter)
    {
        // Only the flag is cleared. The e-mail, token and TokenData stay in memory and in the
        // file, but SessionStore.IsAutoLoginEnabled now returns false.
        SessionStore.HasTokenData = false;
        // The flag is written to the file before the callback runs.
        SessionStore.Save();
        LogoutCallback?.Invoke();
    }
}
