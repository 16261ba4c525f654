/*
 * Tests the login form on its own, without the main window. Each test shows a frmLogin, fills its
 * private boxes through ClientWindow.Field and invokes its private click handlers by reflection.
 * It then reads DialogResult, UID, UserName and the form's error label and error provider. Every
 * login name gets a random suffix, so registrations from earlier runs or other tests cannot
 * collide. A remembered password makes a newly shown form sign in by itself, so the constructor
 * clears the stored default password before each test.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using calvoDor.ProFi.Client;
using Xunit;

namespace ProFi.Tests
{
    public class LoginTests
    {
        /// <summary>
        /// The click handlers are private instance methods, and reflection needs both flags to find
        /// them.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        public LoginTests()
        {
            // xUnit creates a new instance for each test, so this reset runs before every one.
            // Without it, a password remembered by one test would sign in the next form as soon as
            // it is shown.
            TestAppData.Ensure();
            new clsLocalConfiguration().DefaultUserPassword = "";
        }

        /// <summary>
        /// Shows the form before filling it, sets the login, password and remember box, then runs
        /// the login handler with a null sender. The caller owns the returned form and must dispose
        /// it.
        /// </summary>
        private static frmLogin SignIn(string sLogin, string sPassword, bool bRemember)
        {
            frmLogin fLogin = new frmLogin();
            fLogin.Show();
            ClientWindow.Field<TextBox>(fLogin, "tbUID").Text = sLogin;
            ClientWindow.Field<TextBox>(fLogin, "tbPassword").Text = sPassword;
            ClientWindow.Field<CheckBox>(fLogin, "chbRemember").Checked = bRemember;
            typeof(frmLogin).GetMethod("butLogin_Click", Private).Invoke(fLogin, new object[] { null, EventArgs.Empty });
            return fLogin;
        }

        [Fact]
        public void RegisteredUserSignsInWithTheUIDOfTheRegistration()
        {
            // The first eight hex digits of a new GUID give a name that changes each run, such as
            // reg followed by eight characters.
            string sLogin = "reg" + Guid.NewGuid().ToString("N").Substring(0, 8);
            frmLogin fRegister = new frmLogin();
            fRegister.Show();
            // butRegister_Click runs before the registration boxes are filled, and
            // butRRegister_Click then submits them.
            typeof(frmLogin).GetMethod("butRegister_Click", Private).Invoke(fRegister, new object[] { null, EventArgs.Empty });
            ClientWindow.Field<TextBox>(fRegister, "tbRUID").Text = sLogin;
            ClientWindow.Field<TextBox>(fRegister, "tbRPWD").Text = "tajne";
            ClientWindow.Field<TextBox>(fRegister, "tbRFName").Text = "Eva";
            ClientWindow.Field<TextBox>(fRegister, "tbRLName").Text = "Dvořáková";
            typeof(frmLogin).GetMethod("butRRegister_Click", Private).Invoke(fRegister, new object[] { null, EventArgs.Empty });
            Assert.Equal(DialogResult.OK, fRegister.DialogResult);
            // Guid.Parse throws, and so fails the test, if UID is not a GUID; the parsed value is
            // not used.
            Guid.Parse(fRegister.UID);

            frmLogin fLogin = SignIn(sLogin, "tajne", false);
            Assert.Equal(DialogResult.OK, fLogin.DialogResult);
            // Signing in with the new name must return the registration's UID, and UserName joins
            // the first and last names with a space.
            Assert.Equal(fRegister.UID, fLogin.UID);
            Assert.Equal("Eva Dvořáková", fLogin.UserName);
        }

        [Fact]
        public void WrongPasswordAndEmptyLoginAreRefusedWithTheFormsError()
        {
            string sLogin = "pwd" + Guid.NewGuid().ToString("N").Substring(0, 8);
            ClientWindow.Register(sLogin, "spravne");

            frmLogin fWrong = SignIn(sLogin, "spatne", false);
            // A refused login leaves UID empty and reports twice: in the lError label, and in the
            // error provider on the login box, whose message contains the login name.
            Assert.Equal("", fWrong.UID);
            Assert.Equal("Přihlášení se nezdařilo!", ClientWindow.Field<Label>(fWrong, "lError").Text);
            Assert.Equal("Přihlášení uživatele " + sLogin + " se nezdařilo: neznámé jméno nebo chybné heslo.",
                ClientWindow.Field<ErrorProvider>(fWrong, "eLogin").GetError(ClientWindow.Field<TextBox>(fWrong, "tbUID")));

            // With an empty login, the same error provider asks for both a name and a password.
            frmLogin fEmpty = SignIn("", "spravne", false);
            Assert.Equal("", fEmpty.UID);
            Assert.Equal("Zadejte uživatelské jméno a heslo.", ClientWindow.Field<ErrorProvider>(fEmpty, "eLogin").GetError(ClientWindow.Field<TextBox>(fEmpty, "tbUID")));
            fWrong.Dispose();
            fEmpty.Dispose();
        }

        [Fact]
        public void RememberedPasswordSignsInWithoutTyping()
        {
            string sLogin = "rem" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string sUID = ClientWindow.Register(sLogin, "heslo");
            // With remember checked, the next form shown signs in at once, without the login
            // handler being called.
            SignIn(sLogin, "heslo", true).Dispose();

            frmLogin fNextStart = new frmLogin();
            fNextStart.Show();
            Assert.Equal(DialogResult.OK, fNextStart.DialogResult);
            Assert.Equal(sUID, fNextStart.UID);

            // without "remember" the password is forgotten
            SignIn(sLogin, "heslo", false).Dispose();
            frmLogin fThird = new frmLogin();
            fThird.Show();
            // Once a login without remember has run, the form no longer signs in by itself but
            // still fills in the last login name.
            Assert.Equal("", fThird.UID);
            Assert.Equal(sLogin, ClientWindow.Field<TextBox>(fThird, "tbUID").Text);
            fThird.Dispose();
        }
    }
}
