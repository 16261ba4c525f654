using System;

namespace calvoDor.ProFi.Client
{
    /// <summary>
    /// Settings of this computer's user: the login and, when it is to be remembered, the password that
    /// sign in without typing. Kept in the user's LocalConfiguration.config.
    /// </summary>
    public class clsLocalConfiguration
    {
        private readonly clsFormConfig m_oConfig = new clsFormConfig(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
            "\\Professional Web Orchestra\\LocalConfiguration.config");

        public string DefaultUser
        {
            // This is null until a user has been stored.
            get { return m_oConfig.GetNodeValue("DefaultUser"); }
            set { Save("DefaultUser", value); }
        }

        public string DefaultUserPassword
        {
            get { return m_oConfig.GetNodeValue("DefaultUserPassword"); }
            set { Save("DefaultUserPassword", value); }
        }

        /// <summary>
        /// Every property set writes the file at once, so setting the user and the password saves
        /// twice.
        /// </summary>
        private void Save(string sKey, string sValue)
        {
            m_oConfig.SetNodeValue(sKey, sValue);
            m_oConfig.SaveConfig();
        }
    }
}
