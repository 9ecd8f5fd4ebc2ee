using System.Configuration;

namespace MusicExtractor.Properties
{
    /// <summary>
    /// The program's settings; App.config holds their values.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [ApplicationScopedSetting, DefaultSettingValue("http://shop.example/index?add=1081")]
        public string BuyLink_After_Trial
        {
            get { return (string)this["BuyLink_After_Trial"]; }
        }

        /// <summary>
        /// Gives the newest version's number as plain text.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("http://localhost:8000/version.txt")]
        public string UpdateUrl
        {
            get { return (string)this["UpdateUrl"]; }
        }
    }
}
