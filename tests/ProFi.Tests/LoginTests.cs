using System;
using System.Reflection;
using System.Windows.Forms;
using calvoDor.ProFi.Client;
using Xunit;

namespace ProFi.Tests
{
    public class LoginTests
    {
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        public LoginTests()
        {
            TestAppData.Ensure();
            new clsLocalConfiguration().DefaultUserPassword = "";
        }

        private static T Get<T>(frmLogin fLogin, string sField)
        {
            return (T)typeof(frmLogin).GetField(sField, Private).GetValue(fLogin);
        }

        private static frmLogin SignIn(string sLogin, string sPassword, bool bRemember)
        {
            frmLogin fLogin = new frmLogin();
            fLogin.Show();
            Get<TextBox>(fLogin, "tbUID").Text = sLogin;
            Get<TextBox>(fLogin, "tbPassword").Text = sPassword;
            Get<CheckBox>(fLogin, "chbRemember").Checked = bRemember;
            typeof(frmLogin).GetMethod("butLogin_Click", Private).Invoke(fLogin, new object[] { null, EventArgs.Empty });
            return fLogin;
        }

        [Fact]
        public void RegisteredUserSignsInWithTheUIDOfTheRegistration()
        {
            string sLogin = "reg" + Guid.NewGuid().ToString("N").Substring(0, 8);
            frmLogin fRegister = new frmLogin();
            fRegister.Show();
            typeof(frmLogin).GetMethod("butRegister_Click", Private).Invoke(fRegister, new object[] { null, EventArgs.Empty });
            Get<TextBox>(fRegister, "tbRUID").Text = sLogin;
            Get<TextBox>(fRegister, "tbRPWD").Text = "tajne";
            Get<TextBox>(fRegister, "tbRFName").Text = "Eva";
            Get<TextBox>(fRegister, "tbRLName").Text = "Dvořáková";
            typeof(frmLogin).GetMethod("butRRegister_Click", Private).Invoke(fRegister, new object[] { null, EventArgs.Empty });
            Assert.Equal(DialogResult.OK, fRegister.DialogResult);
            Guid.Parse(fRegister.UID);

            frmLogin fLogin = SignIn(sLogin, "tajne", false);
            Assert.Equal(DialogResult.OK, fLogin.DialogResult);
            Assert.Equal(fRegister.UID, fLogin.UID);
            Assert.Equal("Eva Dvořáková", fLogin.UserName);
        }

        [Fact]
        public void WrongPasswordAndEmptyLoginAreRefusedWithTheFormsError()
        {
            string sLogin = "pwd" + Guid.NewGuid().ToString("N").Substring(0, 8);
            ClientWindow.Register(sLogin, "spravne");

            frmLogin fWrong = SignIn(sLogin, "spatne", false);
            Assert.Equal("", fWrong.UID);
            Assert.Equal("Přihlášení se nezdařilo!", Get<Label>(fWrong, "lError").Text);
            Assert.Equal("Přihlášení uživatele " + sLogin + " se nezdařilo: neznámé jméno nebo chybné heslo.",
                Get<ErrorProvider>(fWrong, "eLogin").GetError(Get<TextBox>(fWrong, "tbUID")));

            frmLogin fEmpty = SignIn("", "spravne", false);
            Assert.Equal("", fEmpty.UID);
            Assert.Equal("Zadejte uživatelské jméno a heslo.", Get<ErrorProvider>(fEmpty, "eLogin").GetError(Get<TextBox>(fEmpty, "tbUID")));
            fWrong.Dispose();
            fEmpty.Dispose();
        }

        [Fact]
        public void RememberedPasswordSignsInWithoutTyping()
        {
            string sLogin = "rem" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string sUID = ClientWindow.Register(sLogin, "heslo");
            SignIn(sLogin, "heslo", true).Dispose();

            frmLogin fNextStart = new frmLogin();
            fNextStart.Show();
            Assert.Equal(DialogResult.OK, fNextStart.DialogResult);
            Assert.Equal(sUID, fNextStart.UID);

            // without "remember" the password is forgotten
            SignIn(sLogin, "heslo", false).Dispose();
            frmLogin fThird = new frmLogin();
            fThird.Show();
            Assert.Equal("", fThird.UID);
            Assert.Equal(sLogin, Get<TextBox>(fThird, "tbUID").Text);
            fThird.Dispose();
        }
    }
}
