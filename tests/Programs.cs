using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Win32;
using Xunit;

// Two of the programs share one registry key, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Runs the built programs under mono, as their users do, on folders of the test's own.
    static class Programs
    {
        public const string SearchKey = @"SOFTWARE\Search";

        static Programs()
        {
            // Mono's registry lives where MONO_REGISTRY_PATH says; it is set before this
            // process first touches the registry, and the programs started here inherit it.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", NewFolder());
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string Exe(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".exe");
        }

        public static void SetDefaultDirectory(string folder)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SearchKey + @"\Directory"))
            {
                if (folder != null)
                {
                    key.SetValue("DefaultDirectory", folder);
                }
            }
        }

        public static void DeleteSearchKey()
        {
            Registry.LocalMachine.DeleteSubKeyTree(SearchKey, false);
        }

        public static bool SearchKeyExists()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(SearchKey))
            {
                return key != null;
            }
        }

        public static Process Start(string name, string programFiles, string workingFolder)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Exe(name) + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.WorkingDirectory = workingFolder;
            info.EnvironmentVariables["ProgramFiles"] = programFiles;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(info);
        }

        // Runs the program to its end and gives what it printed; it must exit with 0.
        public static string Run(string name, string programFiles, string workingFolder = null)
        {
            using (Process process = Start(name, programFiles, workingFolder ?? NewFolder()))
            {
                Task<string> output = process.StandardOutput.ReadToEndAsync();
                Assert.True(output.Wait(60000) && process.WaitForExit(60000), name + " did not end");
                Assert.True(process.ExitCode == 0, name + " exited with " + process.ExitCode + ":\n" + output.Result);
                return output.Result;
            }
        }

        // Lays out what the installer reads: the .ini naming the movie, and the movie.
        public static string InstallFolder(byte[] movie)
        {
            string folder = NewFolder();
            File.WriteAllText(Path.Combine(folder, "AsNBProductInst.ini"), "[Inst]\r\nName=Demo.mp4\r\n");
            File.WriteAllBytes(Path.Combine(folder, "Demo.mp4"), movie);
            return folder;
        }

        public static string FinalMovie(string programFiles)
        {
            return Path.Combine(programFiles, "BRIVERIA", "BRIVERIA Product Demo Movie", "BRIVERIA.mp4");
        }
    }
}
