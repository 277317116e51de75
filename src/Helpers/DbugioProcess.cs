using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Evdavex.Service;
using Evdavex.ViewModel;

namespace Evdavex.Helpers
{
    /// <summary>
    /// Runs the local evdavexProxy.exe and keeps it up to date.
    /// </summary>
    public class DbugioProcess
    {
        private static readonly string ProxyPath =
            Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "evdavexProxy.exe");

        private Process _process;

        /// <summary>
        /// Starts the proxy with the given arguments.
        /// </summary>
        /// <param name="args">The arguments, the project id.</param>
        public void Start(string[] args)
        {
            _process = Process.Start(new ProcessStartInfo(ProxyPath, string.Join(" ", args))
            {
                UseShellExecute = false,
                CreateNoWindow = true
            });
            AppFacade.DebugState = EvdavexState.Running;
        }

        /// <summary>
        /// Ends the proxy started by <see cref="Start"/>, if any.
        /// </summary>
        public void Stop()
        {
            if (_process != null && !_process.HasExited)
            {
                _process.Kill();
                _process.WaitForExit();
            }
            _process = null;
            AppFacade.DebugState = EvdavexState.Stopped;
        }

        /// <summary>
        /// Downloads the served proxy when it is missing or its version is not the saved one.
        /// </summary>
        /// <param name="viewModel">The home view model that shows the download.</param>
        /// <returns>A task that ends when the check, and any download, is done.</returns>
        public Task Update(HomeViewModel viewModel)
        {
            var done = new TaskCompletionSource<bool>();
            new DbugioApiProxyVersion().GetProxyVersion(versions =>
            {
                try
                {
                    var (version, url) = Environment.Is64BitOperatingSystem
                        ? (versions.os64.version, versions.os64.url)
                        : (versions.os32.version, versions.os32.url);
                    if (!File.Exists(ProxyPath) || version != Properties.Settings.Default.ProxyVersion)
                    {
                        AppFacade.DebugState = EvdavexState.Downloading;
                        viewModel.Downloading = true;
                        using (var client = new WebClient())
                        {
                            client.DownloadProgressChanged += (sender, args) =>
                                viewModel.DownloadProgressText = $"Downloading evdavexProxy {args.ProgressPercentage}%";
                            client.DownloadFileTaskAsync(url, ProxyPath).Wait();
                        }
                        viewModel.Downloading = false;
                        AppFacade.DebugState = EvdavexState.Stopped;
                        Properties.Settings.Default.ProxyVersion = version;
                        Properties.Settings.Default.Save();
                    }
                    done.SetResult(true);
                }
                catch (Exception exception)
                {
                    // A failed download must not leave the start refused as "updating".
                    if (viewModel.Downloading)
                    {
                        viewModel.Downloading = false;
                        AppFacade.DebugState = EvdavexState.Stopped;
                    }
                    done.SetException(exception);
                }
            });
            return done.Task;
        }
    }
}
