using System.Configuration;

namespace calvoDor.ProFi.Client
{
    /// <summary>
    /// Settings of the server side of ProFi, from the client's settings file (ProFiClient.exe.config).
    /// </summary>
    public class clsGlobalConfiguration
    {
        /// <summary>
        /// The file is read once, when the object is built, from the configuration of the
        /// executable that holds this class.
        /// </summary>
        private readonly KeyValueConfigurationCollection m_oSettings =
            ConfigurationManager.OpenExeConfiguration(typeof(clsGlobalConfiguration).Assembly.Location).AppSettings.Settings;

        /// <summary>The URL of the PWO web service.</summary>
        public string SettingsURL { get { return GetSetting("SettingsURL"); } }

        /// <summary>The home page of the main window's browser.</summary>
        public string HomeURL { get { return GetSetting("HomeURL"); } }

        private string GetSetting(string sKey)
        {
            KeyValueConfigurationElement oSetting = m_oSettings[sKey];
            // A missing key reads as null instead of throwing.
            return oSetting == null ? null : oSetting.Value;
        }
    }
}
