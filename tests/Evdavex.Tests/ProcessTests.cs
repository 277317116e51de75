/*
 * Runs DbugioProcess against the served proxy, copied beside the test binaries, and checks it
 * through the log that proxy writes: its argument on the first line, its process id on the second.
 * Start must launch it with the project id and set Running, Stop must end that very process and
 * set Stopped, and Stop with nothing started must still set Stopped.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Evdavex.Helpers;
using Xunit;

namespace Evdavex.Tests
{
    public class ProcessTests
    {
        [Fact]
        public void StartRunsTheProxyForTheProjectAndStopEndsIt()
        {
            var folder = AppContext.BaseDirectory;
            var proxyPath = Path.Combine(folder, "evdavexProxy.exe");
            var logPath = Path.Combine(folder, "evdavexProxy.log");
            // Start always runs the file in the application base folder, so the served copy is put
            // there, overwriting any earlier one.
            File.Copy(Path.Combine(folder, "ServerFiles", "evdavexProxy.exe"), proxyPath, true);
            File.SetUnixFileMode(proxyPath, File.GetUnixFileMode(proxyPath) | UnixFileMode.UserExecute);
            // An old log with two lines would end the wait below before the new proxy has written
            // anything.
            File.Delete(logPath);
            var process = new DbugioProcess();

            process.Start(new[] { "p-101" });
            var deadline = DateTime.UtcNow.AddSeconds(10);
            // Polls every 50 ms for up to 10 seconds until both lines are there; on time-out, the
            // reads below throw and fail the test.
            while (!(File.Exists(logPath) && File.ReadAllLines(logPath).Length == 2) && DateTime.UtcNow < deadline)
            {
                Thread.Sleep(50);
            }
            var log = File.ReadAllLines(logPath);
            var proxy = Process.GetProcessById(int.Parse(log[1]));

            Assert.Equal("p-101", log[0]);
            Assert.False(proxy.HasExited);
            Assert.Equal(EvdavexState.Running, AppFacade.DebugState);

            process.Stop();

            Assert.True(proxy.HasExited);
            Assert.Equal(EvdavexState.Stopped, AppFacade.DebugState);

            // Sets Running by hand, so that a Stop on a fresh instance that never started a
            // process is seen to reset the state.
            AppFacade.DebugState = EvdavexState.Running;
            new DbugioProcess().Stop();
            Assert.Equal(EvdavexState.Stopped, AppFacade.DebugState);
        }
    }
}
