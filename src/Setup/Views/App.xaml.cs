/*
 * WPF application class that sets up logging when the application starts.
 */
using System.Timers;
using System.Windows;
using System.Runtime.InteropServices;
using Microsoft.FlightSimulator.SimConnect;

namespace Setup.Views
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class ClientApplication : Application
    {
        [DllImport("kernel32.dll")]
        static extern bool AllocConsole();
        protected override void OnStartup(StartupEventArgs e)
        {
            // base.OnStartup raises the Startup event, so its handlers run before
            // Logger.Initialize.
            base.OnStartup(e);

            // 初始化日志
            Logger.Initialize();
        }
    }

}
