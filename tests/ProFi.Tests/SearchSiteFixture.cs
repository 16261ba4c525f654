/*
 * Starts the stub server process for the test collection, unless something already answers on port
 * 18080 of the loopback address. It then waits until the server accepts connections, and at
 * disposal kills the process if it started one.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace ProFi.Tests
{
    /// <summary>Starts stubs/SearchSite (the searched sites and the update server) and stops it after the tests.</summary>
    public sealed class SearchSiteFixture : IDisposable
    {
        public const string UpdateUrl = "http://127.0.0.1:18080/update/";
        private readonly Process m_oProcess;

        public SearchSiteFixture()
        {
            if (Listening())
                return;
            m_oProcess = Process.Start(new ProcessStartInfo("mono",
                Path.Combine(TestAppData.RepoRoot, "stubs/SearchSite/bin/Debug/net48/SearchSite.exe"))
                { UseShellExecute = false, RedirectStandardOutput = true });
            // Standard output is redirected and drained by an empty handler so that the child
            // never blocks on a full pipe.
            m_oProcess.OutputDataReceived += (s, e) => { };
            m_oProcess.BeginOutputReadLine();
            // Polls up to 100 times, 100 ms apart, so about ten seconds; the constructor returns
            // even if the server never answers.
            for (int i = 0; i < 100 && !Listening(); i++)
                Thread.Sleep(100);
        }

        private static bool Listening()
        {
            try
            {
                using (new TcpClient("127.0.0.1", 18080))
                    return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public void Dispose()
        {
            if (m_oProcess != null && !m_oProcess.HasExited)
                m_oProcess.Kill();
        }
    }

    /// <summary>
    /// xUnit builds one fixture for every class marked with this collection name and does not run
    /// those classes in parallel.
    /// </summary>
    [CollectionDefinition("SearchSite")]
    public class SearchSiteCollection : ICollectionFixture<SearchSiteFixture>
    {
    }
}
