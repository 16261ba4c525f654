/*
 * Runs the remover executable under mono in a throwaway temp folder and checks what is left. The
 * folder is seeded with Update and Backup folders, generated files, a plain text file and a
 * user-data folder holding an .mdb file. XDG_CONFIG_HOME points at the seeded appdata folder,
 * which mono uses as the per-user application data folder, so the remover's user-data deletion
 * lands there. Only keep.txt and the executable may remain afterwards.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace ProFi.Tests
{
    public class RemoverTests
    {
        [Fact]
        public void RemoverDeletesUpdateBackupUserDataAndGeneratedFiles()
        {
            string dir = Path.Combine(Path.GetTempPath(), "remover-" + Path.GetRandomFileName());
            string appData = Path.Combine(dir, "appdata");
            Directory.CreateDirectory(Path.Combine(dir, "Update"));
            Directory.CreateDirectory(Path.Combine(dir, "Backup"));
            Directory.CreateDirectory(Path.Combine(appData, "Professional Web Orchestra", "TransformationScripts"));
            foreach (string f in new[] { "Update/u.bin", "Backup/b.bin", "layout.xml", "schema.xsd", "x.XmlSerializers.dll", "keep.txt",
                                         "appdata/Professional Web Orchestra/StorageProFi.mdb" })
                File.WriteAllText(Path.Combine(dir, f), "x");
            // The remover is copied into the seeded folder, which WorkingDirectory below makes its
            // working directory.
            File.Copy(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "ProFiRemover.exe"), Path.Combine(dir, "ProFiRemover.exe"));

            var psi = new ProcessStartInfo("mono", "ProFiRemover.exe")
            {
                WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true
            };
            // MONO_IOMAP=all makes mono resolve paths case-insensitively and accept backslashes.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.EnvironmentVariables["XDG_CONFIG_HOME"] = appData;
            string output;
            using (Process p = Process.Start(psi))
            {
                // Standard output is read to the end before WaitForExit, so a full pipe cannot
                // stall the child process.
                output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
            }

            Assert.False(Directory.Exists(Path.Combine(dir, "Update")));
            Assert.False(Directory.Exists(Path.Combine(dir, "Backup")));
            Assert.False(Directory.Exists(Path.Combine(appData, "Professional Web Orchestra")));
            // An ordinal sort gives a fixed order: the uppercase P of ProFiRemover.exe sorts
            // before the lowercase k of keep.txt.
            Assert.Equal(new[] { "ProFiRemover.exe", "keep.txt" },
                Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(f => f, System.StringComparer.Ordinal).ToArray());
            Assert.Contains("Deleted:", output);
            Assert.Contains("Client ProFi Remover finished", output);
        }
    }
}
