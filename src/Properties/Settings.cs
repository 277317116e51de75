using System.Configuration;

namespace Evdavex.Properties
{
    /// <summary>
    /// Application settings: the service addresses (App.config) and the installed proxy version.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Gets the shared settings instance.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Gets or sets the address of the online service API.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("https://api.proxyconsole.example/")]
        public string ApiUrl
        {
            get => (string)this["ApiUrl"];
            set => this["ApiUrl"] = value;
        }

        /// <summary>
        /// Gets or sets the address that serves proxyVersions.json.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("https://dl.proxyconsole.example/win/")]
        public string DownloadUrl
        {
            get => (string)this["DownloadUrl"];
            set => this["DownloadUrl"] = value;
        }

        /// <summary>
        /// Gets or sets the version of the downloaded evdavexProxy.exe.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ProxyVersion
        {
            get => (string)this["ProxyVersion"];
            set => this["ProxyVersion"] = value;
        }
    }
}
