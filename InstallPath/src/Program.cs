/*
 * Reads a directory path from a local-machine registry value, appends a fixed executable name to
 * it and starts that executable without waiting for it.
 */
using System;
using Microsoft.Win32;
using System.Diagnostics;

namespace InstallPath
{
    class Program
    {
        static void Main(string[] args)
        {
            string installDir = "";
            string installerPath = "";

            // OpenSubKey with only a name opens the key read-only and returns null when the key
            // does not exist.
            RegistryKey rgstKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Search\\Directory");

            if (rgstKey == null)
            {
                Console.WriteLine("Null Masterkey!");
            }
            else
            {
                Console.WriteLine("MyKey = {0}", rgstKey.GetValue("DefaultDirectory"));
                // The cast throws if DefaultDirectory is stored as a non-string type such as a
                // DWORD.
                installDir = (string)rgstKey.GetValue("DefaultDirectory");
                rgstKey.Close();
            }

            // A missing key and a missing or empty DefaultDirectory value both leave installDir empty,
            // so both end here without starting anything.
            if (string.IsNullOrEmpty(installDir))
            {
                Console.WriteLine("Can not Get Default Directory Value");
                return;
            }

            installerPath = installDir + @"\ASUSInsProdVideo.exe";
            Console.WriteLine(installerPath);
            System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo();
            info.FileName = installerPath;
            // The returned Process is discarded, so the program exits right after launching it,
            // and Process.Start throws if the file cannot be started.
            Process.Start(info);
      }
    }
}
