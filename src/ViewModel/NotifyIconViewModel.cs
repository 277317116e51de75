/*
 * Supplies the tray icon's commands, building a new DelegateCommand on every property read. When
 * the certificate window is open, most actions only focus it. The others read shared state on
 * AppFacade to show the home or login window, start or stop a session through the home window's
 * project reload, open the web console for the selected project, log out, hide the main window or
 * shut down.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Evdavex.Helpers;

namespace Evdavex.ViewModel
{
  /// <summary>
  /// Provides bindable properties and commands for the NotifyIcon.
  /// </summary>
  public class NotifyIconViewModel
  {
    public ICommand ShowWindowCommand
    {
      get
      {
        // CanExecute is always true, so the branch is picked when the command runs: certificate
        // window, a balloon for a running session, the home window, or the login window.
        return new DelegateCommand
        {
          CanExecuteFunc = () => true,
          CommandAction = () =>
          {
            if (AppFacade.IsLoggedOn)
            {
              if (AppFacade.CertWindowOpen)
              {
                AppFacade.CertWindowFocus();
              }
              else if (AppFacade.DebugState == EvdavexState.Running)
              {
                var projectPopup = new Views.NotifyPopup();
                projectPopup.BalloonText = string.Format("{0}{1}{2}", Properties.ResourcesLabels.EvdavexEnabled, Environment.NewLine, Properties.ResourcesLabels.OpenTraffic);
                // The project id is read when the balloon is clicked, not when it is shown, so a
                // later selection is used; with no selection the console opens without a query.
                projectPopup.MouseDown += (sender, args) =>
                {
                  string projectId = string.Empty;
                  var uri = "https://app.proxyconsole.example/";
                  if (AppFacade.IsLoggedOn)
                  {
                    projectId = AppFacade.HomeWindow.ViewModel.SelectedProject.Value;
                  }
                  if (!string.IsNullOrEmpty(projectId))
                  {
                    uri += "?project=" + Uri.EscapeDataString(projectId);
                  }
                  System.Diagnostics.Process.Start(uri);
                };
                AppFacade.GetNotifyTray().Taskbar.ShowCustomBalloon(projectPopup, System.Windows.Controls.Primitives.PopupAnimation.Slide, 4000);
              }
              else
              {
                // The null-conditional calls do nothing when no home window exists yet.
                AppFacade.HomeWindow?.ShowWindow(false, false);
                AppFacade.HomeWindow?.Focus();
              }
            }
            else
            {
              AppFacade.LoginWindow.Show();
              AppFacade.LoginWindow.Focus();
            }
          },
        };
      }
    }

    public ICommand EnableEvdavexCommand
    {
      get
      {
        // Enabled only when logged on and stopped, and WPF re-queries this through
        // RequerySuggested.
        return new DelegateCommand
        {
          CanExecuteFunc = () => AppFacade.IsLoggedOn && AppFacade.DebugState == EvdavexState.Stopped,
          CommandAction = () =>
          {
            if (AppFacade.CertWindowOpen)
            {
              AppFacade.CertWindowFocus();
            }
            else
            {
              // ShowWindow(true) with stop false starts a session once the projects have
              // reloaded.
              AppFacade.HomeWindow.ShowWindow(true);
              AppFacade.HomeWindow.Focus();
            }            
          }
        };
      }
    }

    public ICommand DisableEvdavexCommand
    {
      get
      {
        return new DelegateCommand
        {
          CanExecuteFunc = () => AppFacade.IsLoggedOn && AppFacade.DebugState == EvdavexState.Running,
          CommandAction = () =>
          {
            if (AppFacade.CertWindowOpen)
            {
              AppFacade.CertWindowFocus();
            }
            else
            {
              // ShowWindow(true, true) stops the session after the reload.
              AppFacade.HomeWindow.ShowWindow(true, true);
              AppFacade.HomeWindow.Focus();
            }            
          }
        };
      }
    }

    public ICommand MyAccountCommand
    {
      get
      {
        return new DelegateCommand
        {
          CanExecuteFunc = () => AppFacade.IsLoggedOn,
          CommandAction = () =>
          {
            if (AppFacade.CertWindowOpen)
            {
              AppFacade.CertWindowFocus();
              return;
            }
            string projectId = string.Empty;
            var uri = "https://app.proxyconsole.example/";
            if (AppFacade.IsLoggedOn)
            {
              projectId = AppFacade.HomeWindow.ViewModel.SelectedProject.Value;
            }
            if (!string.IsNullOrEmpty(projectId))
            {
              // EscapeDataString percent-encodes the id so it cannot break the query; for example,
              // a b becomes a%20b.
              uri += "?project=" + Uri.EscapeDataString(projectId);
            }
            System.Diagnostics.Process.Start(uri);
          }
        };
      }
    }

    public ICommand ShowLoginCommand
    {
      get
      {
        return new DelegateCommand
        {
          CanExecuteFunc = () => true,
          CommandAction = () =>
          {
            if (AppFacade.CertWindowOpen)
            {
              AppFacade.CertWindowFocus();
              return;
            }
            // First throws when no menu item is named Login; the Name stays fixed, while a Header
            // of Logout marks a session to end.
            var item = AppFacade.GetNotifyTray().Taskbar.ContextMenu.Items.OfType<MenuItem>().First(f => f.Name.Equals("Login"));
            if (item.Header.Equals("Logout"))
            {
              item.Header = "Login";
              // The session is stopped before closing, and Close only hides the window because the
              // home window cancels its own closing.
              AppFacade.HomeWindow.ChangeEvdavexState(true);
              AppFacade.HomeWindow.Close();
              AppFacade.GetNotifyTray().Taskbar.Icon = Properties.ResourcesMain.Inactive;
              AppFacade.LoginData = null;
            }
            AppFacade.LoginWindow.Show();
            AppFacade.LoginWindow.Focus();
          }
        };
      }
    }

    /// <summary>
    /// hide current window to tray
    /// </summary>
    public ICommand HideWindowCommand
    {
      get
      {
        // CanExecute is false without a main window, so Close never runs on null.
        return new DelegateCommand
        {
          CommandAction = () => Application.Current.MainWindow.Close(),
          CanExecuteFunc = () => Application.Current.MainWindow != null,
        };
      }
    }

    /// <summary>
    /// Shuts down the application.
    /// </summary>
    public ICommand ExitApplicationCommand
    {
      get
      {
        return new DelegateCommand
        {
          CommandAction = () =>
          {
            // The proxy process is stopped before shutdown, and the null checks cover a missing
            // home window or process.
            AppFacade.HomeWindow?.EvdavexProcess?.Stop();
            Application.Current.Shutdown();
          },
        };
      }
    }
  }

  /// <summary>
  /// Simplistic delegate command.
  /// </summary>
  public class DelegateCommand : ICommand
  {
    public Action CommandAction { get; set; }
    public Func<bool> CanExecuteFunc { get; set; }

    public void Execute(object parameter)
    {
      CommandAction();
    }

    public bool CanExecute(object parameter)
    {
      // A command without CanExecuteFunc is always enabled, as ExitApplicationCommand is.
      return CanExecuteFunc == null || CanExecuteFunc();
    }

    public event EventHandler CanExecuteChanged
    {
      // Handlers attach to CommandManager.RequerySuggested, so CanExecute is re-checked on WPF's
      // own input-driven requery.
      add { CommandManager.RequerySuggested += value; }
      remove { CommandManager.RequerySuggested -= value; }
    }
  }
}
