/*
 * Table tests of two rules that the view models expose. A result fails only when its error carries
 * a non-empty message. The tray's enable, disable and account commands follow the login and proxy
 * state that AppFacade holds.
 */
using Evdavex.Helpers;
using Evdavex.ViewModel;
using Xunit;

namespace Evdavex.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// An error with a key but a null or empty message still counts as a success.
        /// </summary>
        [Theory]
        [InlineData(false, null, null, true)]
        [InlineData(true, "token", null, true)]
        [InlineData(true, "token", "", true)]
        [InlineData(true, "token", "Log in to see your projects.", false)]
        public void OnlyAnErrorMessageFailsAResult(bool hasError, string key, string message, bool success)
        {
            var result = new ResultApiViewModel
            {
                Error = hasError ? new ErrorApiViewModel { Key = key, Message = message, Code = 401 } : null
            };

            Assert.Equal(success, result.Success());
        }

        [Theory]
        [InlineData(false, EvdavexState.Stopped, false, false, false)]
        [InlineData(true, EvdavexState.Stopped, true, false, true)]
        [InlineData(true, EvdavexState.Running, false, true, true)]
        [InlineData(true, EvdavexState.Downloading, false, false, true)]
        public void TrayCommandsFollowLoginAndProxyState(bool loggedOn, EvdavexState state, bool enable, bool disable, bool myAccount)
        {
            // The tray view model reads this shared static state, so both values are set before
            // its commands are asked. For example, logged on with the proxy Downloading, neither
            // enable nor disable can run, and only My Account can.
            AppFacade.LoginData = loggedOn ? new ResultApiViewModel { Data = "token" } : null;
            AppFacade.DebugState = state;
            var tray = new NotifyIconViewModel();

            Assert.Equal(enable, tray.EnableEvdavexCommand.CanExecute(null));
            Assert.Equal(disable, tray.DisableEvdavexCommand.CanExecute(null));
            Assert.Equal(myAccount, tray.MyAccountCommand.CanExecute(null));
        }
    }
}
