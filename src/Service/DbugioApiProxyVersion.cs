using System;
using System.ComponentModel;
using Evdavex.Helpers;

namespace Evdavex.Service
{
  public class DbugioApiProxyVersion : BaseApi
  {
    public DbugioApiProxyVersion()
      : base(Properties.Settings.Default.DownloadUrl)
    {
    }

    public void GetProxyVersion(Action<ProxyApiVersionModel> callback)
    {
      // The blocking Get runs on a worker thread so the UI stays responsive. The result is
      // delivered only through the callback, and a failed request delivers null.
      var bw = new BackgroundWorker();
      bw.DoWork += (sender, args) => Get("proxyVersions.json", "", callback);
      bw.RunWorkerCompleted += (sender, args) =>
      {
        if (args.Error != null) callback(null);
      };
      bw.RunWorkerAsync();
    }
  }
}
