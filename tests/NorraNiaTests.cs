/*
 * Runs NorraNia with a player present and with none. In the first case, libc calls prepare a
 * player script and a link that the folder search can reach. In the second case, xdotool finds and
 * closes the message box.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

namespace Tests
{
    public class NorraNiaTests
    {
        [DllImport("libc")]
        static extern int symlink(string target, string link);

        [DllImport("libc")]
        static extern int chmod(string path, int mode);

        [Fact]
        public void PlaysTheInstalledMovieFullscreen()
        {
            // Mono starts C:\Program Files (x86)\... from /Program Files (x86)/..., while the
            // folder search reads C:\Program Files (x86) as a name in the working folder.
            string root = "/Program Files (x86)";
            // The root is deleted afterwards, so the test refuses to run over a folder already
            // there.
            Assert.False(Directory.Exists(root), root + " is there already");
            try
            {
                string player = root + "/Windows Media Player/wmplayer.exe";
                Directory.CreateDirectory(Path.GetDirectoryName(player));
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/wmplayer.sh"), player);
                // chmod and symlink return 0 on success, so a failed setup stops the test here.
                Assert.Equal(0, chmod(player, 0x1ED));
                string final = Programs.FinalMovie(root);
                Directory.CreateDirectory(Path.GetDirectoryName(final));
                File.WriteAllBytes(final, new byte[] { 1, 2, 3 });
                string working = Programs.NewFolder();
                Assert.Equal(0, symlink(root, Path.Combine(working, @"C:\Program Files (x86)")));

                // This value ends with the (x86) folder name but not with :\Program Files, so
                // exactly one of NorraNia's two branches starts the player.
                string output = Programs.Run("NorraNia", @"C:\Program Files (x86)", working);

                Assert.Contains("playing " + final + ", 3 bytes, /fullscreen", output);
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void WithoutAPlayerItShowsTheMessageBox()
        {
            // Both folders are new and empty, so no player folder matches.
            using (Process process = Programs.Start("NorraNia", Programs.NewFolder(), Programs.NewFolder()))
            {
                string window = "";
                // This polls up to 300 times at 100 ms, stopping once xdotool reports a window id
                // or the program exits.
                for (int i = 0; i < 300 && window == "" && !process.HasExited; i++)
                {
                    Thread.Sleep(100);
                    window = XDoTool("search --name \"BRIVERIA Product Demo Movie\"").Split('\n')[0];
                }
                Assert.NotEqual("", window);
                // Return is sent until the program exits, which shows the box was closed and Main
                // returned.
                for (int i = 0; i < 50 && !process.WaitForExit(200); i++)
                {
                    XDoTool("key --window " + window + " Return");
                }
                Assert.True(process.HasExited, "the message box did not close");
                Assert.Equal(0, process.ExitCode);
            }
        }

        static string XDoTool(string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("xdotool", arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            using (Process process = Process.Start(info))
            {
                string output = process.StandardOutput.ReadToEnd().Trim();
                process.WaitForExit();
                return output;
            }
        }
    }
}
