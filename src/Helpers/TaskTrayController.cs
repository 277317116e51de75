using System;
using System.Windows.Threading;
using H.NotifyIcon;

namespace Evdavex.Helpers
{
    /// <summary>
    /// Drives the tray icon: notifications and the blinking of a running session.
    /// </summary>
    public class TaskTrayController
    {
        private readonly DispatcherTimer _blinkTimer;
        private bool _showRunning;

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskTrayController"/> class.
        /// </summary>
        /// <param name="taskbar">The tray icon.</param>
        public TaskTrayController(TaskbarIcon taskbar)
        {
            Taskbar = taskbar;
            _blinkTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(500) };
            _blinkTimer.Tick += (sender, args) =>
            {
                _showRunning = !_showRunning;
                Taskbar.Icon = _showRunning ? Properties.ResourcesMain.Running : Properties.ResourcesMain.Logged;
            };
        }

        /// <summary>
        /// Gets the tray icon.
        /// </summary>
        public TaskbarIcon Taskbar { get; }

        /// <summary>
        /// Shows a notification from the tray icon.
        /// </summary>
        /// <param name="text">The text.</param>
        public void DisplayMessage(string text)
        {
            Taskbar.ShowNotification("Evdavex", text);
        }

        /// <summary>
        /// Starts swapping the Running and Logged icons.
        /// </summary>
        public void StartBlink()
        {
            _showRunning = true;
            _blinkTimer.Start();
        }

        /// <summary>
        /// Stops swapping the icons.
        /// </summary>
        public void StopBlink()
        {
            _blinkTimer.Stop();
        }
    }
}
