using System;
using System.Diagnostics;
using System.IO;
using Xunit;

// the tests share one process-wide application data folder (Mono's XDG_CONFIG_HOME)
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ProFi.Tests
{
    /// <summary>A temporary application data folder laid out by the client's install step.</summary>
    public static class TestAppData
    {
        /// <summary>
        /// These IDs have to match the data the install script lays down, since tests look
        /// categories and sites up by them.
        /// </summary>
        public const string CategoryID = "c0000000-0000-0000-0000-000000000001";
        public const string AlfaID = "50000000-0000-0000-0000-000000000001";
        public const string BetaID = "50000000-0000-0000-0000-000000000002";
        public const string Columns = "#:RES_ID:S;#:RES_NUMBER:NI;Název:RES_NAME:S;Firma:RES_COMPANY:S;Místo:RES_LOCATION:S;Datum:RES_DATE:D;Plat:RES_CENA:ND;Zdroj:RES_SIT_ID:S";

        private static string s_sDir;

        public static string RepoRoot
        {
            get
            {
                string s = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(s, "ProFi.sln")))
                    s = Path.GetDirectoryName(s.TrimEnd('/'));
                return s;
            }
        }

        /// <summary>The per-user "Professional Web Orchestra" folder shared by the tests, made once per test run.</summary>
        public static string Ensure()
        {
            if (s_sDir == null)
                s_sDir = Install();
            // Set on every call: Install points the variable at its own new folder, and this puts
            // it back to the shared folder's parent.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.GetDirectoryName(s_sDir));
            return s_sDir;
        }

        /// <summary>A new application data folder of its own, for a test that changes the sources.</summary>
        public static string Install()
        {
            string sAppData = Path.Combine(Path.GetTempPath(), "profi-appdata-" + Guid.NewGuid().ToString("N"));
            // Set before the script runs, so the child process inherits it and lays out the folder
            // there.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", sAppData);
            Run("bash", Path.Combine(RepoRoot, "ProFiClient/AppData/install.sh"));
            return Path.Combine(sAppData, "Professional Web Orchestra");
        }

        public static void Run(string sFile, string sArgs)
        {
            using (Process p = Process.Start(new ProcessStartInfo(sFile, sArgs) { UseShellExecute = false }))
            {
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
            }
        }
    }
}
