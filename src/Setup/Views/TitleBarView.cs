/*
 * A user control that creates its own MainViewModel as data context and lets the user drag,
 * minimise or close the window that contains it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Setup.Views
{
    public sealed partial class TitleBarView : UserControl
    {
        private readonly MainViewModel viewModel;

        public TitleBarView()
        {
            Logger.Debug(StringLookup.GetString(1528232262), StringLookup.GetString(1528232312), 19, StringLookup.GetString(1528220737));
            this.InitializeComponent();
            // The view model is created after InitializeComponent and exposed through ViewModel,
            // which becomes the DataContext for bindings in this control.
            this.viewModel = new MainViewModel();
            this.DataContext = this.ViewModel;
            Logger.Debug(StringLookup.GetString(1528232424), StringLookup.GetString(1528232312), 24, StringLookup.GetString(1528220737));
        }

        public MainViewModel ViewModel => viewModel;

        private void TitleBar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a single click starts DragMove, so the second press of a double-click starts no
            // drag; GetWindow returns null when the control is not inside a window.
            if (e.ClickCount == 1)
            {
                Window.GetWindow(this)?.DragMove();
            }
        }

        private void MinimizeButton_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).WindowState = WindowState.Minimized;
            Logger.Debug(StringLookup.GetString(1528232333), StringLookup.GetString(1528232312), 39, StringLookup.GetString(1528232341));
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Close();
            Logger.Info(StringLookup.GetString(1528232370), StringLookup.GetString(1528232312), 45, StringLookup.GetString(1528232540));
        }
    }
}
