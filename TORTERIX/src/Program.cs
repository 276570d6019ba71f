/*
 * Reads an install directory from a machine-wide registry value and looks up a file name in that
 * directory's INI file. It copies the named file into a fixed folder under Program Files, then
 * renames it to the movie's .mp4 name. Main only calls CreateFile, which ends by calling
 * CheckMp4RegKey. When the .mp4 is in place, that calls DeleteRegisterKey to remove the registry
 * entries holding the install directory. No fields are shared, so all state travels through local
 * path strings.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace TORTERIX
{
    class Program
    {
        /// <summary>
        /// Reads one value from an INI-format file into the caller's buffer, writing the supplied
        /// default string instead when the section or key is not found.
        /// </summary>
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        [STAThread]
        static void Main(string[] args)
        {
            //get the Program Directory
            string ProgramDir = Environment.GetEnvironmentVariable("ProgramFiles") + "\\BRIVERIA\\BRIVERIA Product Demo Movie";

            String[] arg = Environment.GetCommandLineArgs();
            String args1 = String.Join(" ", arg);

            CreateFile();

        }

        public static void CreateFile()
        {
            // get the program files folder from the environment
            string MyPath = Environment.GetEnvironmentVariable("ProgramFiles");
            string InstDir = "";
            string BRIVERIAVideo = MyPath + "\\BRIVERIA\\BRIVERIA Product Demo Movie\\BRIVERIA.mp4";


            // Opened read-only; the value read here is the root of every source path below.
            RegistryKey MyKey = Registry.LocalMachine.OpenSubKey
                (@"SOFTWARE\Search\Directory");

            // A missing key or value leaves InstDir empty or null, so the method returns at the
            // check below before any file is touched.
            if (MyKey == null)
            {
                Console.WriteLine("Null Masterkey!");
            }
            else
            {
                Console.WriteLine("MyKey = {0}",
                    MyKey.GetValue("DefaultDirectory"));
                // The cast throws InvalidCastException if the value is stored as a non-string type
                // such as a DWORD.
                InstDir = (String)MyKey.GetValue("DefaultDirectory");
            }
            if (MyKey != null)
            {
                MyKey.Close();
            }

            if (string.IsNullOrEmpty(InstDir))
            {
                Console.WriteLine("Can not Get Default Directory Value");
                return;
            }

            string PrefPath = InstDir + "\\AsNBProductInst.ini";

            StringBuilder temp = new StringBuilder(255);
            // At most 254 characters fit in the 255-sized buffer, so a longer name is cut short.
            // If the INI file or key is missing, FolderName becomes the default error text and the
            // copy below fails inside the try.
            GetPrivateProfileString("Inst", "Name", "Read Application Name Error!", temp, 255, PrefPath);
            string FolderName = temp.ToString();

                // value of my sample content files
                string icoName = "BRIVERIA Product Demo Movie.ico";
                string appName = "BRIVERIA Product Demo Movie.exe";

                // source path for file copy
                string orgFile;
                string destFile;
                // Path.Combine returns FolderName alone when it is an absolute path, ignoring
                // InstDir.
                orgFile = System.IO.Path.Combine(InstDir, FolderName);

                // destination path for file copy
                string MyPath1 = Environment.GetEnvironmentVariable("ProgramFiles");
                string destProgFiles = MyPath1 + "\\BRIVERIA\\BRIVERIA Product Demo Movie";
                Console.WriteLine("Starting creating subkey");
                destFile = System.IO.Path.Combine(destProgFiles, FolderName);

                string orgIco = System.IO.Path.Combine(InstDir, icoName);

                string destIco = System.IO.Path.Combine(destProgFiles, icoName);

                string orgApp1 = System.IO.Path.Combine(InstDir, appName);
                string destApp1 = System.IO.Path.Combine(destProgFiles, appName);
                string path = MyPath1 + "\\BRIVERIA\\BRIVERIA Product Demo Movie\\BRIVERIA.mp4";

            try
            {   // Check if the target folder exists. If not, it creates the folder.
                // CreateDirectory also creates any missing parent folders, including BRIVERIA.
                if (Directory.Exists(destProgFiles))
                {
                    Console.WriteLine("That path exists already.");
                }
                else
                {
                    Directory.CreateDirectory(destProgFiles);
                    Console.WriteLine("The directory was created successfully at {0}.", Directory.GetCreationTime(destProgFiles));
                }

                // Overwrite is true so a rerun replaces an intermediate copy left behind by an
                // earlier run.
                System.IO.File.Copy(orgFile, destFile, true);

                Console.WriteLine("{0} copied to {1}", orgFile, destFile);

                if (System.IO.File.Exists(path))
                {
                    System.IO.File.Delete(path);
                }
                // File.Move throws if the target already exists, so any older BRIVERIA.mp4 is
                // deleted just before this rename.
                System.IO.File.Move(destFile, path);
            }
            catch (Exception e)
            {
                // Any failure in the try, such as a missing source or denied access, is only
                // logged; execution still reaches the cleanup checks and the registry step.
                Console.WriteLine("The process failed: {0}", e.ToString());
                Console.WriteLine("Double copying is not allowed, as expected.");

            }
            // Once the movie sits at its final name, the intermediate copy is removed. Otherwise
            // the rename is tried again, if the copy was made.
            if (System.IO.File.Exists(path))
            {
                Console.WriteLine("The original file still exists, which is unexpected.");
                System.IO.File.Delete(destFile);
            }
            else if (System.IO.File.Exists(destFile))
            {
                Console.WriteLine("The original file no longer exists, which is expected.");
                System.IO.File.Move(destFile, path);
                System.IO.File.Delete(destFile);
            }
            // The .mp4 path was built separately from the same ProgramFiles variable, so it equals
            // path.
            CheckMp4RegKey(BRIVERIAVideo);
        }

        public static void CheckMp4RegKey(string BRIVERIAVideo)
        {
            // Registry entries are removed only once the movie exists at its final location, so a
            // run that fails to place it keeps them for another attempt.
            if (File.Exists(BRIVERIAVideo))
            {
                DeleteRegisterKey();
            }
        }


        public static void DeleteRegisterKey()
        {
            // Opened writable because subkeys are deleted below; this throws when the process
            // lacks write access to the machine-wide hive.
            RegistryKey SoftwareKey = Registry.LocalMachine.OpenSubKey("Software", true);
            RegistryKey SearchKey = SoftwareKey.OpenSubKey("Search", true);
            RegistryKey Wow6432NodeKey = SoftwareKey.OpenSubKey("Wow6432Node", true);

            if (SoftwareKey != null && SearchKey != null)
            {
                if (SearchKey.GetSubKeyNames().Contains("Directory", StringComparer.OrdinalIgnoreCase))
                {
                    // Directory goes first because DeleteSubKey throws InvalidOperationException
                    // on a key that still has child keys, and Search could not be removed while it
                    // holds Directory.
                    SearchKey.DeleteSubKey("Directory", true);
                    SoftwareKey.DeleteSubKey("Search", true);

                    SoftwareKey.Close();
                    SearchKey.Close();
                }
            }
            else if (SoftwareKey != null && Wow6432NodeKey != null)
            {
                // This branch runs only when Software\Search could not be opened under the
                // Software key.
                if (Wow6432NodeKey.GetSubKeyNames().Contains("Search"))
                {
                    Wow6432NodeKey.DeleteSubKey("Directory", true);
                    SoftwareKey.DeleteSubKey("Search", true);

                    SoftwareKey.Close();
                    Wow6432NodeKey.Close();
                }
            }
        }
    }
}
