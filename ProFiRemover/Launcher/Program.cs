/*
 * Deletes leftover client files and folders from the startup directory and the user's application
 * data, running six cleanup steps in a fixed order. Each step has its own try/catch, so an error
 * is printed with the path in use and the later steps still run. The steps remove the Update and
 * Backup folders, a fixed-name folder beside the product's app data, the product's app data
 * folder, and xml, xsd and XmlSerializers dll files in the startup folder.
 */
using System;
using System.IO;

using System.Windows.Forms;

namespace calvoDor.ProFi.Launcher
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("Client ProFi Remover");

            string appPath = Application.StartupPath;
            // Declared outside the try blocks so each catch can report the path its step last set.
            string dirToDelete = "";

            try
            {
                dirToDelete = appPath + @"\Update";
                if (Directory.Exists(dirToDelete))
                {
                    string[] files = Directory.GetFiles(dirToDelete);
                    foreach (string s in files)
                    {
                        File.Delete(s);
                        Console.WriteLine("Deleted:{0}", s);
                    }

                    // Only top-level files were deleted above, so this non-recursive delete throws
                    // if the folder still holds subfolders; the catch then reports it and the
                    // folder stays.
                    Directory.Delete(dirToDelete, false);
                    Console.WriteLine("Deleted:{0}", dirToDelete);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error in '{1}':{0}", ex.Message, dirToDelete);
            }

            try
            {
                dirToDelete = appPath + @"\Backup";
                if (Directory.Exists(dirToDelete))
                {
                    string[] files = Directory.GetFiles(dirToDelete);
                    foreach (string s in files)
                    {
                        File.Delete(s);
                        Console.WriteLine("Deleted:{0}", s);
                    }

                    Directory.Delete(dirToDelete, false);
                    Console.WriteLine("Deleted:{0}", dirToDelete);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error in '{1}':{0}", ex.Message, dirToDelete);
            }

            try
            {
                dirToDelete = Application.UserAppDataPath;
                // Cuts the path just before the first occurrence of ProductName and appends a
                // fixed folder name, e.g. base\Co\Prod\1.0 becomes base\Co\ plus that name; if
                // ProductName is absent, IndexOf gives -1 and Substring throws, which the catch
                // reports.
                dirToDelete = dirToDelete.Substring(0, dirToDelete.IndexOf(Application.ProductName)) + "Professional Web Orchestra";
                if (Directory.Exists(dirToDelete))
                {
                    Directory.Delete(dirToDelete, true);
                    Console.WriteLine("Deleted:{0}", dirToDelete);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error in '{1}':{0}", ex.Message, dirToDelete);
            }

            try
            {
                // delete app data folder
                dirToDelete = Application.UserAppDataPath;
                // Removing every occurrence of the version string turns base\Co\Prod\1.0 into
                // base\Co\Prod\, so the recursive delete removes the data of all versions.
                dirToDelete = dirToDelete.Replace(Application.ProductVersion, "");
                if (Directory.Exists(dirToDelete))
                {
                    Directory.Delete(dirToDelete, true);
                    Console.WriteLine("Deleted:{0}", dirToDelete);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error in '{1}':{0}", ex.Message, dirToDelete);
            }

            try
            {
                dirToDelete = appPath;
                // Only the top level of the startup folder is searched.
                string[] files = Directory.GetFiles(dirToDelete, "*.xml");
                foreach (string s in files)
                {
                    File.Delete(s);
                    Console.WriteLine("Deleted:{0}", s);
                }

                // Shares the try with the xml loop, so a failed xml delete skips every xsd file.
                files = Directory.GetFiles(dirToDelete, "*.xsd");
                foreach (string s in files)
                {
                    File.Delete(s);
                    Console.WriteLine("Deleted:{0}", s);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error in '{1}':{0}", ex.Message, dirToDelete);
            }

            try
            {
                dirToDelete = appPath;
                // Runs in its own try, so it still runs after a failed xml or xsd step.
                string[] files = Directory.GetFiles(dirToDelete, "*.XmlSerializers.dll");
                foreach (string s in files)
                {
                    File.Delete(s);
                    Console.WriteLine("Deleted:{0}", s);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error in '{1}':{0}", ex.Message, dirToDelete);
            }

            // Printed even when steps failed.
            Console.WriteLine("Client ProFi Remover finished");
        }
    }
}
