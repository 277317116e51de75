using System;
using System.ComponentModel;
using Evdavex.ViewModel;

namespace Evdavex.Service
{
  public class DbugioApi : BaseApi
  {
    public DbugioApi()
      : base(Properties.Settings.Default.ApiUrl)
    {
    }

    public void GetProjects(Action<ResultApiViewModel> callback)
    {
      // As in DbugioApiProxyVersion, the blocking Get runs on a worker thread and the result
      // comes only through the callback; a failed request comes as an error result.
      var bw = new BackgroundWorker();
      bw.DoWork += (sender, args) => Get("projects", "", callback);
      bw.RunWorkerCompleted += (sender, args) => Failed(args, callback);
      bw.RunWorkerAsync();
    }

    public void Login(LoginViewModel loginViewModel, Action<ResultApiViewModel> callback)
    {
      var bw = new BackgroundWorker();
      bw.DoWork += (sender, args) => Post("login", new { loginViewModel.Login, loginViewModel.Password }, callback);
      bw.RunWorkerCompleted += (sender, args) => Failed(args, callback);
      bw.RunWorkerAsync();
    }

    private static void Failed(RunWorkerCompletedEventArgs args, Action<ResultApiViewModel> callback)
    {
      if (args.Error != null)
      {
        callback(new ResultApiViewModel { Error = new ErrorApiViewModel { Message = args.Error.GetBaseException().Message } });
      }
    }
  }
}
