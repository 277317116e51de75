using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Evdavex.Helpers;
using Evdavex.Service;
using Evdavex.ViewModel;
using Newtonsoft.Json;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Evdavex.Tests
{
    public sealed class ServiceTests : IDisposable
    {
        private readonly EvdavexServer.Server _server;

        public ServiceTests()
        {
            // Port 0 lets the system pick a free port; the probe is stopped so that the
            // HttpListener can take the same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var prefix = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            _server = new EvdavexServer.Server(prefix);
            _server.Start();
            // DbugioApi reads ApiUrl in its constructor, so each instance created after this point
            // calls this server.
            Properties.Settings.Default.ApiUrl = prefix + "api/";
            Properties.Settings.Default.DownloadUrl = prefix + "win/";
            // Starts every test logged out, since the static would otherwise carry a token from an
            // earlier test.
            AppFacade.LoginData = null;
        }

        public void Dispose() => _server.Dispose();

        private static Task<ResultApiViewModel> Login(string email, string password)
        {
            // The failure path of DbugioApi also calls the callback, with an error result, so the
            // task completes on success and on failure alike.
            var reply = new TaskCompletionSource<ResultApiViewModel>();
            new DbugioApi().Login(new LoginViewModel { Login = email, Password = password }, reply.SetResult);
            return reply.Task;
        }

        private static Task<ResultApiViewModel> GetProjects()
        {
            var reply = new TaskCompletionSource<ResultApiViewModel>();
            new DbugioApi().GetProjects(reply.SetResult);
            return reply.Task;
        }

        [Fact]
        public async Task GoodLoginGivesTokenAndOnlyThatUsersProjects()
        {
            var login = await Login("ana@example.com", "ana-secret");
            Assert.True(login.Success());
            // As the login window does on a good login.
            AppFacade.LoginData = login;
            Assert.False(string.IsNullOrEmpty(AppFacade.EvdavexToken));

            var result = await GetProjects();

            Assert.True(result.Success());
            // As Home.RefreshProjects reads the reply.
            var projects = JsonConvert.DeserializeObject<List<ProjectApiViewModel>>(result.Data.ToString());
            Assert.Equal(new[] { "p-101", "p-102" }, projects.Select(p => p.Id));
            Assert.All(projects, p => Assert.Equal("ana@example.com", p.Owner));
        }

        [Fact]
        public async Task WrongPasswordGivesErrorMessageAndNoToken()
        {
            // A known email with another password matches no user, so the reply holds an error and
            // no token.
            var login = await Login("ana@example.com", "ben-secret");

            Assert.False(login.Success());
            Assert.False(string.IsNullOrEmpty(login.Error.Message));
            Assert.Null(login.Data);
        }

        [Fact]
        public async Task ProjectsWhileLoggedOutFail()
        {
            // With LoginData null, no valid token reaches the server, and it answers with its
            // token error.
            var result = await GetProjects();

            Assert.False(result.Success());
            Assert.Null(result.Data);
        }

        [Fact]
        public async Task ProjectsFromAFailedStatusGiveAnError()
        {
            // The extra path segment gives a route the server does not know, so it answers 404
            // with an empty body; the status must reach the error message.
            Properties.Settings.Default.ApiUrl += "missing/";

            var result = await GetProjects();

            Assert.False(result.Success());
            Assert.Contains("404", result.Error.Message);
        }

        [Fact]
        public async Task UpdateEndsWithTheErrorWhenTheServerIsDown()
        {
            // Closing the listener makes the version request fail; the 10 second race keeps a hung
            // update from blocking the test, and in that case IsFaulted stays false.
            _server.Dispose();

            var update = new DbugioProcess().Update(new HomeViewModel());
            await Task.WhenAny(update, Task.Delay(TimeSpan.FromSeconds(10)));

            Assert.True(update.IsFaulted);
        }

        [Fact]
        public async Task UpdateDownloadsTheServedProxyOncePerVersion()
        {
            // With the file gone, the first Update downloads whatever version is saved.
            var proxyPath = Path.Combine(AppContext.BaseDirectory, "evdavexProxy.exe");
            File.Delete(proxyPath);
            var viewModel = new HomeViewModel();
            var statesWhileDownloading = new List<EvdavexState>();
            // Records the shared state each time Downloading turns true. This shows that
            // DebugState is already Downloading at that moment and that the flag rises only once
            // over both updates.
            viewModel.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(HomeViewModel.Downloading) && viewModel.Downloading)
                {
                    statesWhileDownloading.Add(AppFacade.DebugState);
                }
            };

            await new DbugioProcess().Update(viewModel);

            Assert.Equal(new[] { EvdavexState.Downloading }, statesWhileDownloading);
            Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "ServerFiles", "evdavexProxy.exe")), File.ReadAllBytes(proxyPath));
            Assert.EndsWith("100%", viewModel.DownloadProgressText);
            Assert.False(viewModel.Downloading);
            Assert.Equal(EvdavexState.Stopped, AppFacade.DebugState);
            // The download saves the version the server served, so the next Update can compare
            // against it.
            Assert.Equal("1.4.2", Properties.Settings.Default.ProxyVersion);

            // A file that exists with the saved version is left alone, so the second Update skips
            // the download and this marker text survives.
            File.WriteAllText(proxyPath, "kept");
            await new DbugioProcess().Update(viewModel);

            Assert.Equal("kept", File.ReadAllText(proxyPath));
            Assert.Single(statesWhileDownloading);
        }
    }
}
