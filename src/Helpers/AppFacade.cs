using System.Windows;
using Evdavex.ViewModel;
using Evdavex.Views;
using H.NotifyIcon;

namespace Evdavex.Helpers
{
    /// <summary>
    /// Application wide state shared by the windows and the tray.
    /// </summary>
    public static class AppFacade
    {
        private static TaskTrayController _notifyTray;

        /// <summary>
        /// Gets or sets the home window.
        /// </summary>
        public static Home HomeWindow { get; set; }

        /// <summary>
        /// Gets or sets the login window.
        /// </summary>
        public static Login LoginWindow { get; set; }

        /// <summary>
        /// Gets or sets the reply of the last good login; null when logged out.
        /// </summary>
        public static ResultApiViewModel LoginData { get; set; }

        /// <summary>
        /// Gets the token of the logged in user.
        /// </summary>
        public static string EvdavexToken => LoginData?.Data?.ToString();

        /// <summary>
        /// Gets a value indicating whether a user is logged on.
        /// </summary>
        public static bool IsLoggedOn => LoginData != null;

        /// <summary>
        /// Gets or sets the state of the local proxy.
        /// </summary>
        public static EvdavexState DebugState { get; set; }

        /// <summary>
        /// Gets or sets the certificate window, when one is open.
        /// </summary>
        public static Window CertWindow { get; set; }

        /// <summary>
        /// Gets a value indicating whether the certificate window is open.
        /// </summary>
        public static bool CertWindowOpen => CertWindow?.IsVisible == true;

        /// <summary>
        /// Brings the certificate window to the front.
        /// </summary>
        public static void CertWindowFocus()
        {
            CertWindow?.Activate();
        }

        /// <summary>
        /// Gets the controller of the tray icon kept in the application resources.
        /// </summary>
        public static TaskTrayController GetNotifyTray()
        {
            return _notifyTray ?? (_notifyTray = new TaskTrayController((TaskbarIcon)Application.Current.FindResource("NotifyIcon")));
        }
    }
}
