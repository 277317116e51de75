using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Evdavex.Helpers;
using Evdavex.Service;
using Evdavex.ViewModel;
using Newtonsoft.Json;
using Xceed.Wpf.Toolkit;

namespace Evdavex.Views
{
    /// <summary>
    ///  Home view class
    /// </summary>
    public partial class Home : Window
    {
        /// <summary>
        /// Set by ShowWindow and read after the project list reloads, so a tray command can ask for
        /// a start or stop once projects are known.
        /// </summary>
        private bool _changeState;
        private bool _stop;
        /// <summary>
        /// Gets o sets the task tray controller.
        /// </summary>
        /// <value>The tray.</value>
        public TaskTrayController Tray { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Home"/> class.
        /// </summary>
        public Home()
        {
            // InitializeComponent must run first because LoadProjects and SetLabels touch named
            // controls and the view model.
            InitializeComponent();
            ViewModel = new HomeViewModel();
            LoadProjects();
            InitializeNotifyTray();
            SetLabels();
            // The window registers itself globally so tray commands and notify popups can reach it
            // and its selected project.
            AppFacade.HomeWindow = this;
            EvdavexProcess = new DbugioProcess();
            EvdavexProcess.Update(ViewModel);
            BindDataContext();
        }

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>The view model.</value>
        public HomeViewModel ViewModel { get; set; }

        /// <summary>
        /// Gets or sets the application evdavex process.
        /// </summary>
        /// <value>The application evdavex process.</value>
        public DbugioProcess EvdavexProcess { get; set; }

        /// <summary>
        /// Intializes the notify tray.
        /// </summary>
        private void InitializeNotifyTray()
        {
            Tray = AppFacade.GetNotifyTray();
        }

        /// <summary>
        /// Loads the project data.
        /// </summary>
        private void LoadProjects()
        {
            // The loader stays visible until RefreshProjects runs from the API callback.
            ShowLoader();
            var api = new DbugioApi();
            // RefreshProjects is called back on a background thread, so it reaches the UI only
            // through the Dispatcher.
            api.GetProjects(RefreshProjects);
            BindDataContext();
        }

        /// <summary>
        /// Loads the project data to lis box.
        /// </summary>
        private void RefreshProjects(ResultApiViewModel resultApi)
        {
            // On a failed result this also hides the loader, and the error text stays on screen
            // while the list keeps its old contents.
            ShowLoader(false);
            if (!resultApi.Success())
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    ErrorMessage.Text = $"{resultApi.Error.Key}-{resultApi.Error.Message}";
                }));
            }
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (!resultApi.Success())
                {
                    Tray.DisplayMessage($"{resultApi.Error.Key} - {resultApi.Error.Message}");
                    return;
                }
                List<SelectListItem> projects = JsonConvert
                    .DeserializeObject<List<ProjectApiViewModel>>(resultApi.Data.ToString())
                    .Select(s => new SelectListItem { Text = s.Name, Value = s.Id }).ToList();
                ViewModel.ProjectsCollection = new System.Collections.ObjectModel.ObservableCollection<SelectListItem>(projects);
                // The current selection's id is saved before the collection is replaced so the
                // same project can be selected again after a reload.
                var sel = ViewModel.SelectedProject?.Value;
                LstProjects.ItemsSource = ViewModel.ProjectsCollection;
                if (!string.IsNullOrEmpty(sel))
                {
                    // A project removed online leaves the empty item, so no project is selected.
                    ViewModel.SelectedProject = ViewModel.ProjectsCollection.FirstOrDefault(f => f.Value == sel) ?? new SelectListItem();
                }
                BindDataContext();
                // A start or stop asked for from the tray runs only after the projects have
                // loaded, so that a project can be selected.
                if (_changeState)
                {
                    ChangeEvdavexState(_stop);
                }
            }));
        }

        /// <summary>
        /// Binds the data context.
        /// </summary>
        private void BindDataContext()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                DataContext = ViewModel;
            }));
        }

        /// <summary>
        /// Select only one item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProjectSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Items are matched by Value, the project id, since two projects may share a name.
            var item = ((ListBox)sender).SelectedValue as SelectListItem;
            if (item == null) return;
            if (!ViewModel.ProjectsCollection.Any())
                return;
            foreach (var selectlist in ViewModel.ProjectsCollection)
            {
                selectlist.Selected = false;
            }
            ViewModel.SelectedProject = ViewModel.ProjectsCollection.First(f => f.Value == item.Value);
        }

        /// <summary>
        /// Sets the labels.
        /// </summary>
        private void SetLabels()
        {
            ViewModel.StopText = Properties.ResourcesLabels.StopButtonText;
            ViewModel.StartText = Properties.ResourcesLabels.StartButtonText;
        }

        /// <summary>
        /// Starts/Stops the evdavex session.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void BtnStartSession(object sender, RoutedEventArgs e)
        {
            var currentButton = (ToggleButton)sender;
            // IsChecked has already flipped when Click fires, so unchecked means the user pressed
            // Stop.
            var stop = currentButton.IsChecked.HasValue && !currentButton.IsChecked.Value;
            // With stop false (the button now checked) a session is being started, and the checks
            // run before anything else.
            if (!stop && !CanStartSession())
            {
                return;
            }
            ChangeEvdavexState(stop);
            Hide();
        }

        /// <summary>
        /// check if session can init/stop
        /// </summary>
        private bool CanStartSession()
        {
            if (AppFacade.DebugState == EvdavexState.Downloading)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("We are updating evdavexProxy wait a moment please.", "Evdavex",
                  MessageBoxButton.OK, MessageBoxImage.Information);
                // Sets the toggle back to the real state, whether a click or the tray asked.
                SessionButton.IsChecked = AppFacade.DebugState == EvdavexState.Running;
                return false;
            }
            if (!string.IsNullOrEmpty(ViewModel.SelectedProject?.Value)) return true;
            Dispatcher.BeginInvoke(new Action(() =>
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("Choose one project to start/stop a evdavex session.", "Evdavex",
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
                // The toggle is set back to the real state after the message box closes because
                // this runs through the Dispatcher.
                SessionButton.IsChecked = AppFacade.DebugState == EvdavexState.Running;
            }));
            return false;
        }

        /// <summary>
        /// Changes the state of the evdavex.
        /// </summary>
        /// <param name="stop">if set to <c>true</c> [stop].</param>
        public void ChangeEvdavexState(bool stop)
        {
            // A parameter of true stops the session and false starts it; only starting requires a
            // project and no download in progress.
            if (!stop && !CanStartSession()) return;
            const string evdavexProxyPath = "evdavexProxy.exe";
            var fullPath = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, evdavexProxyPath);
            // When the proxy executable is missing, the user is told and the button shows the
            // real state.
            if (!File.Exists(fullPath))
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("evdavexProxy is missing, it could not be downloaded.", "Evdavex",
                  MessageBoxButton.OK, MessageBoxImage.Error);
                SessionButton.IsChecked = AppFacade.DebugState == EvdavexState.Running;
                return;
            }
            var selectedProject = ViewModel.SelectedProject?.Value;
            string message;
            Icon icon;
            if (stop)
            {
                icon = Properties.ResourcesMain.Logged;
                message = Properties.ResourcesLabels.SessionStopped;
                Tray.StopBlink();
                EvdavexProcess.Stop();
            }
            else
            {
                message = $"{Properties.ResourcesLabels.SessionStarted}{Environment.NewLine}{Properties.ResourcesLabels.OpenWebApp}";
                icon = Properties.ResourcesMain.Running;
                Tray.StartBlink();
                EvdavexProcess.Start(new[] { selectedProject });
            }
            // The toggle is set from the outcome rather than trusted from the click, so
            // tray-initiated changes keep the button in sync.
            SessionButton.IsChecked = !stop;
            this.Tray.Taskbar.Icon = icon;

            if (stop == false)
            {
                var projectPopup = new NotifyPopup();
                projectPopup.BalloonText = string.Format("{0}{1}{2}", Properties.ResourcesLabels.SessionStarted, Environment.NewLine, Properties.ResourcesLabels.OpenWebApp);
                // Clicking the popup opens the web console, filtered to the selected project when
                // one is set.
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
                // The balloon closes by itself after 5000 ms, which is 5 seconds.
                AppFacade.GetNotifyTray().Taskbar.ShowCustomBalloon(projectPopup, System.Windows.Controls.Primitives.PopupAnimation.Slide, 5000);
            }
            else
            {
                if (!string.IsNullOrEmpty(message))
                {
                    Tray.DisplayMessage(message);
                }
            }
        }

        /// <summary>
        /// Hide current window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HideWindow(object sender, MouseButtonEventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// Overrides the Window Close Event
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs cancelEventArgs)
        {
            // Closing only hides the window, so the instance stored in AppFacade.HomeWindow stays
            // usable. The application exits through ExitApplicationCommand.
            cancelEventArgs.Cancel = true;
            Hide();
        }

        /// <summary>
        /// Show hide results loader
        /// </summary>
        /// <param name="show"></param>
        private void ShowLoader(bool show = true)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                Loader.IsBusy = show;
                Loader.Visibility = show ? Visibility.Visible : Visibility.Hidden;
            }));
        }

        /// <summary>
        /// When changeState is true, the session is started or stopped once the project reload
        /// finishes.
        /// </summary>
        public void ShowWindow(bool changeState = false, bool stop = false)
        {
            _changeState = changeState;
            _stop = stop;
            // Projects are reloaded each time the window is shown, so the list follows changes
            // made in the online service.
            LoadProjects();
            Show();
        }
    }
}
