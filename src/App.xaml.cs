using System.Windows;
using Evdavex.Helpers;

namespace Evdavex
{
    /// <summary>
    /// The tray application: the icon from the resources, then the login window.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Shows the tray icon and the login window.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var tray = AppFacade.GetNotifyTray();
            tray.Taskbar.Icon = Evdavex.Properties.ResourcesMain.Inactive;
            tray.Taskbar.ForceCreate(false);
            AppFacade.LoginWindow = new Login();
            AppFacade.LoginWindow.Show();
        }
    }
}
