/*
 * Hosts the login page, the main page and a status panel, and switches between the two pages
 * through the login and logout callbacks. The constructor wires handlers, loads stored state,
 * starts the server and update checks, then starts the login page. Once the native window exists,
 * a message hook forwards one window message id to MainPage. Check results and MainPage connection
 * changes are written to StatusPanel.ViewModel, and LoggedIn fires only after the main page is
 * shown.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Effects;

namespace Setup.Views
{
    public sealed partial class MainWindow : Window
    {
        /// <summary>
        /// Raised by OnLogin once the main page is visible; WireEvents subscribes MainPage.OnLoaded
        /// to it.
        /// </summary>
        public event EventHandler LoggedIn;

        public MainWindow()
        {
            Logger.Debug(StringLookup.GetString(1528220578), StringLookup.GetString(1528220217), 21, StringLookup.GetString(1528220737));
            InitializeComponent();
            LogAppInfo();
            // Wiring comes before the loading steps, the status checks and LoginPage.LoginAsync,
            // so the callbacks, the LoggedIn subscription and the connection handler are already
            // in place when those steps run.
            WireEvents();
            SessionStore.Load();
            ProductDetector.LoadProducts();
            ProductDetector.Detect();
            AppPaths.LoadSettings();
            FileOperations.LoadInstallDirectory();
            // Both checks are async void: each runs until its first await and then returns, so the
            // constructor carries on while the requests are pending. Their continuations later
            // resume on the window's dispatcher thread.
            CheckServerStatus();
            CheckForUpdate();
            LoginPage.LoginAsync();
            Logger.Debug(StringLookup.GetString(1528220765), StringLookup.GetString(1528220217), 40, StringLookup.GetString(1528220737));
        }

        /// <summary>
        /// Returns null while the window has no native handle, so it is only called from
        /// OnSourceInitialized.
        /// </summary>
        private HwndSource GetHwndSource()
        {
            return PresentationSource.FromVisual(this) as HwndSource;
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            Logger.Debug(StringLookup.GetString(1528220792), StringLookup.GetString(1528220217), 50, StringLookup.GetString(1528220700));
            base.OnSourceInitialized(e);
            // The hook is added here and not in the constructor because the HwndSource exists only
            // once the native window has been created; its handle is then passed to MainPage.
            GetHwndSource().AddHook(WndProc);
            MainPage.SetWindowHandle(GetHwndSource().Handle);
        }

        /// <summary>
        /// The hook compares every window message with the id from MainPage.GetWindowMessage() and
        /// passes the matching one to MainPage.ReceiveMessages. Exceptions are logged and swallowed
        /// so they cannot escape the message loop. handled is never set, so each message still
        /// reaches default processing.
        /// </summary>
        private IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
                if (msg == MainPage.GetWindowMessage())
                {
                    Logger.Debug(StringLookup.GetString(1528220730), StringLookup.GetString(1528220217), 62, StringLookup.GetString(1528220888));
                    MainPage.ReceiveMessages();
                }
            }
            catch
            {
                Logger.LogError(StringLookup.GetString(1528220906), StringLookup.GetString(1528220217), 68, StringLookup.GetString(1528220888));
            }
            return IntPtr.Zero;
        }

        private void LogAppInfo()
        {
            Logger.LogVersion(AppInfo.Info);
        }

        private void WireEvents()
        {
            this.LoggedIn += MainPage.OnLoaded;
            this.LoginPage.ViewModel.LoginCallback = OnLogin;
            this.StatusPanel.ViewModel.LogoutCallback = OnLogout;
            this.MainPage.AddStatusChangedHandler(OnSimConnectionChanged);
        }

        /// <summary>
        /// Errors are caught here because an async void method would otherwise rethrow them on the
        /// dispatcher; any failure is shown as disconnected.
        /// </summary>
        private async void CheckServerStatus()
        {
            try
            {
                bool connected = await ApiClient.CheckStatusAsync();
                this.StatusPanel.ViewModel.IsServerConnected = connected;
                Logger.Info(StringLookup.GetString(1528220167) + connected, StringLookup.GetString(1528220217), 111, StringLookup.GetString(1528220310));
            }
            catch (Exception ex)
            {
                Logger.LogError(StringLookup.GetString(1528220350) + ex.Message, StringLookup.GetString(1528220217), 115, StringLookup.GetString(1528220310));
                this.StatusPanel.ViewModel.IsServerConnected = false;
            }
        }

        /// <summary>
        /// Stores the latest version and its download path, then recomputes the target version and
        /// the panel's update flag. A null record is logged as an error and changes nothing, and
        /// any exception is logged and swallowed.
        /// </summary>
        private async void CheckForUpdate()
        {
            try
            {
                UsageRecord record = await ApiClient.FetchItemAsync();
                if (record != null)
                {
                    // Builds the version text from record.ug's parts uv, uw and ux, in that order,
                    // with the same separator string between each pair.
                    string version = $"{record.ug.uv}{StringLookup.GetString(1528223229)}{record.ug.uw}{StringLookup.GetString(1528223229)}{record.ug.ux}";
                    string downloadPath = record.uo;
                    AppPaths.SetLatestVersion(version);
                    AppPaths.SetDownloadPath(downloadPath);
                    // Runs after SetLatestVersion and SetDownloadPath have stored the new values,
                    // because it reads AppPaths.GetLatestVersion() back.
                    AppPaths.SetTargetVersion(ValidationPatterns.NewerVersion(AppPaths.GetLatestVersion(), AppPaths.GetTargetVersion()));
                    this.StatusPanel.ViewModel.InstallerHasUpdate = AppPaths.IsUpdateAvailable();
                    this.StatusPanel.ViewModel.InstallerDownloadPath = downloadPath;
                    Logger.Info(StringLookup.GetString(1528220514) + version, StringLookup.GetString(1528220217), 137, StringLookup.GetString(1528220456));
                }
                else
                {
                    Logger.LogError(StringLookup.GetString(1528220469), StringLookup.GetString(1528220217), 141, StringLookup.GetString(1528220456));
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(StringLookup.GetString(1528220665) + ex.Message, StringLookup.GetString(1528220217), 146, StringLookup.GetString(1528220456));
            }
        }

        /// <summary>
        /// Registered through MainPage.AddStatusChangedHandler; it copies the connection flag into
        /// the status panel.
        /// </summary>
        private void OnSimConnectionChanged(object sender, bool isConnected)
        {
            this.StatusPanel.ViewModel.IsMSFSConnected = isConnected;
        }

        private void OnLogin()
        {
            // The login page is swapped for the main page before LoggedIn fires, so handlers such
            // as MainPage.OnLoaded run with the main view already shown.
            ShowMainPage();
            this.StatusPanel.ViewModel.IsLoginPage = false;
            LoggedIn?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Reverses OnLogin: the login page is shown and the main page is collapsed before
        /// MainPage.Shutdown runs, and only then is IsLoginPage set.
        /// </summary>
        private void OnLogout()
        {
            ShowLoginPage();
            this.MainPage.Shutdown();
            this.StatusPanel.ViewModel.IsLoginPage = true;
        }

        /// <summary>Shows the main page and hides the login page.</summary>
        private void ShowMainPage()
        {
            this.MainPage.Visibility = Visibility.Visible;
            this.MainPage.IsEnabled = true;
            OnLoginPageHidden(this, EventArgs.Empty);
        }

        /// <summary>Shows the login page and hides the main page.</summary>
        private void ShowLoginPage()
        {
            this.LoginPage.Visibility = Visibility.Visible;
            this.LoginPage.IsEnabled = true;
            OnMainPageHidden(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called directly from ShowMainPage, with this window as sender. Collapsing the page
        /// removes it from layout, and disabling it removes it from input.
        /// </summary>
        private void OnLoginPageHidden(object sender, EventArgs e)
        {
            this.LoginPage.Visibility = Visibility.Collapsed;
            this.LoginPage.IsEnabled = false;
            Logger.Info(StringLookup.GetString(1528220993), StringLookup.GetString(1528220217), 204, StringLookup.GetString(1528221031));
        }

        /// <summary>
        /// Called from ShowLoginPage. After collapsing the main page, it moves keyboard focus to
        /// the login page and forces a layout pass so the newly visible page is measured at once.
        /// </summary>
        private void OnMainPageHidden(object sender, EventArgs e)
        {
            this.MainPage.Visibility = Visibility.Collapsed;
            this.MainPage.IsEnabled = false;
            this.LoginPage.Focus();
            this.LoginPage.UpdateLayout();
            Logger.Info(StringLookup.GetString(1528220940), StringLookup.GetString(1528220217), 260, StringLookup.GetString(1528220961));
        }
    }
}
