// Stand-in for the client side of the PWO web service (clsWSComm and the proxy class clsUserInfo), the
// maker's sign-in service that can't be had. It keeps the accounts in Accounts.xml in the user's
// "Professional Web Orchestra" folder: registration creates an account with a new GUID as its UID, and
// signing in succeeds only for a registered login with its password. It offers no update and records
// no licence. It is compiled into ProFiClient.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace calvoDor.ProFi.WSProFiClient
{
    public class clsUserInfo
    {
        public string UID = "", FName = "", LName = "", DLicence = "", EMail = "", Login = "", Password = "", Phone = "";
        public DateTime DOB;
        public decimal Salary;
    }
}

namespace calvoDor.ProFi.WSCommunication
{
    using calvoDor.ProFi.WSProFiClient;

    public class clsWSComm
    {
        private const int OK = 0, WrongLogin = 1, EmptyLogin = 2, LoginTaken = 3, UnknownUser = 4;
        private readonly string m_sSettingsURL;
        private readonly string m_sAccountsPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
            "\\Professional Web Orchestra\\Accounts.xml";
        private string m_sLastError = "";

        public clsWSComm(string sSettingsURL)
        {
            m_sSettingsURL = sSettingsURL;
        }

        public bool IsInitialized { get { return !string.IsNullOrEmpty(m_sSettingsURL); } }

        public string ErrorMessage { get { return IsInitialized ? "" : "Není nastavena adresa webové služby PWO (SettingsURL)."; } }

        public int Login(string sLogin, string sPassword, ref string sUID)
        {
            if (string.IsNullOrEmpty(sLogin))
                return EmptyLogin;
            XmlElement oAccount = FindAccount("Login", sLogin);
            if (oAccount == null || oAccount.GetAttribute("Password") != Hash(sPassword))
                return WrongLogin;
            sUID = oAccount.GetAttribute("UID");
            return OK;
        }

        public int GetUserInfo(ref clsUserInfo oInfo)
        {
            XmlElement oAccount = FindAccount("UID", oInfo.UID);
            if (oAccount == null)
                return UnknownUser;
            oInfo.Login = oAccount.GetAttribute("Login");
            oInfo.FName = oAccount.GetAttribute("FName");
            oInfo.LName = oAccount.GetAttribute("LName");
            oInfo.EMail = oAccount.GetAttribute("EMail");
            oInfo.Phone = oAccount.GetAttribute("Phone");
            return OK;
        }

        /// <summary>Registers a new account; its UID is a new GUID.</summary>
        public int SetUserInfo(ref clsUserInfo oInfo)
        {
            m_sLastError = "";
            if (string.IsNullOrEmpty(oInfo.Login) || string.IsNullOrEmpty(oInfo.Password))
                return EmptyLogin;
            if (FindAccount("Login", oInfo.Login) != null)
                return LoginTaken;
            XmlDocument oAccounts = LoadAccounts();
            XmlElement oAccount = (XmlElement)oAccounts.DocumentElement.AppendChild(oAccounts.CreateElement("Account"));
            oInfo.UID = Guid.NewGuid().ToString();
            oAccount.SetAttribute("UID", oInfo.UID);
            oAccount.SetAttribute("Login", oInfo.Login);
            oAccount.SetAttribute("Password", Hash(oInfo.Password));
            oAccount.SetAttribute("FName", oInfo.FName);
            oAccount.SetAttribute("LName", oInfo.LName);
            oAccount.SetAttribute("EMail", oInfo.EMail);
            oAccount.SetAttribute("Phone", oInfo.Phone);
            try
            {
                oAccounts.Save(m_sAccountsPath);
            }
            catch (Exception oError)
            {
                m_sLastError = oError.Message;
                return UnknownUser;
            }
            return OK;
        }

        /// <summary>The message of an error code, with {0} for the login.</summary>
        public string GetErrorMessage(int iCode, int iLCID)
        {
            switch (iCode)
            {
                case WrongLogin: return "Přihlášení uživatele {0} se nezdařilo: neznámé jméno nebo chybné heslo.";
                case EmptyLogin: return "Zadejte uživatelské jméno a heslo.";
                case LoginTaken: return "Uživatel {0} již existuje.";
                default: return "Účet uživatele {0} se nepodařilo zapsat.";
            }
        }

        public string GetLastExtendedError()
        {
            return m_sLastError;
        }

        /// <summary>There is never an update: the script comes back empty.</summary>
        public int GetUpdate(string sProductVersion, ref byte[] aScript)
        {
            aScript = new byte[0];
            return OK;
        }

        private XmlDocument LoadAccounts()
        {
            XmlDocument oAccounts = new XmlDocument();
            if (File.Exists(m_sAccountsPath))
                oAccounts.Load(m_sAccountsPath);
            else
                oAccounts.AppendChild(oAccounts.CreateElement("Accounts"));
            return oAccounts;
        }

        private XmlElement FindAccount(string sAttribute, string sValue)
        {
            foreach (XmlElement oAccount in LoadAccounts().DocumentElement.ChildNodes)
                if (oAccount.GetAttribute(sAttribute) == sValue)
                    return oAccount;
            return null;
        }

        private static string Hash(string sPassword)
        {
            using (SHA256 oSha = SHA256.Create())
                return Convert.ToBase64String(oSha.ComputeHash(Encoding.UTF8.GetBytes(sPassword ?? "")));
        }
    }
}
