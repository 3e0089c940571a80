namespace DatabazeParkourovychSpotu.Properties
{
    /// <summary>
    /// Nastavení aplikace - připojení k místní databázi SQL Server Compact.
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [global::System.Configuration.ApplicationScopedSetting]
        [global::System.Configuration.SpecialSetting(global::System.Configuration.SpecialSetting.ConnectionString)]
        [global::System.Configuration.DefaultSettingValue("Data Source=|DataDirectory|\\DpscdbOffline.sdf")]
        public string DpscdbOfflineConnectionString
        {
            get { return (string)this["DpscdbOfflineConnectionString"]; }
        }
    }
}
