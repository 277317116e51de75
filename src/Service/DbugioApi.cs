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
      // comes only through the callback.
      var bw = new BackgroundWorker();
      bw.DoWork += (sender, args) => Get("projects", "", callback);
      bw.RunWorkerAsync();
    }

    public void Login(LoginViewModel loginViewModel, Action<ResultApiViewModel> callback)
    {
      var bw = new BackgroundWorker();
      bw.DoWork += (sender, args) => Post("login", new { loginViewModel.Login, loginViewModel.Password }, callback);
      bw.RunWorkerAsync();
    }
  }
}
