using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Evdavex.Helpers;
using Evdavex.Service;
using Evdavex.ViewModel;
using Evdavex.Views;

namespace Evdavex
{
    /// <summary>
    /// Login view class
    /// </summary>
    public partial class Login : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Login"/> class.
        /// </summary>
        public Login()
        {
            InitializeComponent();
            ViewModel = new LoginViewModel();
            DataContext = ViewModel;
        }

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        public LoginViewModel ViewModel { get; set; }

        /// <summary>
        /// Copies the password box to the view model, which cannot bind to it.
        /// </summary>
        private void PasswordChanged(object sender, RoutedEventArgs e)
        {
            ViewModel.Password = TxtPassword.Password;
        }

        /// <summary>
        /// Sends the credentials to the service.
        /// </summary>
        private void BtnLoginClick(object sender, RoutedEventArgs e)
        {
            ViewModel.ErrorLoginMsg = string.Empty;
            new DbugioApi().Login(ViewModel, LoginResult);
        }

        /// <summary>
        /// Opens the home window on a good login, else shows the error; the reply comes on a
        /// background thread.
        /// </summary>
        private void LoginResult(ResultApiViewModel resultApi)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (!resultApi.Success())
                {
                    ViewModel.ErrorLoginMsg = resultApi.Error.Message;
                    return;
                }
                AppFacade.LoginData = resultApi;
                var tray = AppFacade.GetNotifyTray();
                tray.Taskbar.ContextMenu.Items.OfType<MenuItem>().First(f => f.Name.Equals("Login")).Header = "Logout";
                tray.Taskbar.Icon = Properties.ResourcesMain.Logged;
                Hide();
                if (AppFacade.HomeWindow == null)
                {
                    new Home().Show();
                }
                else
                {
                    AppFacade.HomeWindow.ShowWindow();
                }
            }));
        }

        /// <summary>
        /// Closing only hides the window, since logging out shows it again.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs cancelEventArgs)
        {
            cancelEventArgs.Cancel = true;
            Hide();
        }
    }
}
