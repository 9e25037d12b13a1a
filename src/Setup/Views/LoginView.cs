/*
 * Login screen that copies PasswordBox input into its view model, and can fill in saved
 * credentials and run the login command on its own.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;

namespace Setup.Views
{
    /// <summary>
    /// LoginView.xaml 的交互逻辑
    /// </summary>
    public partial class LoginView : UserControl
    {
        private readonly LoginViewModel viewModel;

        public LoginView()
        {
            Logger.Debug("LoginView initializing");
            InitializeComponent();
            viewModel = new LoginViewModel();
            // The view model is kept in the field and also set as DataContext, which the password
            // handler reads.
            DataContext = ViewModel;
            Logger.Debug("LoginView initialized");
        }

        public LoginViewModel ViewModel => viewModel;

        /// <summary>
        /// PasswordBox.Password cannot be data-bound, so changes are copied into the view model by
        /// hand; nothing happens if DataContext is not a LoginViewModel.
        /// </summary>
        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as LoginViewModel;
            if (viewModel != null)
            {
                if (sender is PasswordBox passwordBox)
                {
                    viewModel.Password = passwordBox.Password;
                }
            }
        }

        /// <summary>
        /// Being async void, callers cannot await it, and control returns to them at the delay,
        /// before the login command runs.
        /// </summary>
        public async void LoginAsync()
        {
            if (SessionStore.IsAutoLoginEnabled())
            {
                var user = SessionStore.Email;
                var decryptedPassword = ByteConstants.Decrypt(SessionStore.GetSavedPassword());

                ViewModel.Email = user;
                // The password goes into the box, not the view model, so the PasswordChanged
                // handler copies it into ViewModel.Password when attached.
                passwordBox.Password = decryptedPassword;

                ViewModel.IsAgreementChecked = true;

                // The two-second pause comes before the command runs, and the command gets null as
                // its parameter.
                await Task.Delay(2000); // 延长至2秒
                Logger.Debug("开始登录...");
                ViewModel.LoginCommand.Execute(null);
            }
            else
            {
                Logger.Debug("未启用自动登录");
            }
        }
    }
}
