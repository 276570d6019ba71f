/*
 * Checks that InstallPath starts the file under the registered folder, and that without the search
 * key it only prints two messages. The TORTERIX build is copied in under that file name, so a
 * launch shows up as the movie arriving and the key vanishing.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace Tests
{
    public class InstallPathTests
    {
        [Fact]
        public void StartsTheInstallerInTheRegisteredFolder()
        {
            byte[] movie = { 7, 8, 9 };
            string programFiles = Programs.NewFolder();
            string folder = Programs.InstallFolder(movie);
            File.Copy(Programs.Exe("TORTERIX"), Path.Combine(folder, "ASUSInsProdVideo.exe"));
            Programs.SetDefaultDirectory(folder);

            string output = Programs.Run("InstallPath", programFiles);

            Assert.Contains(folder + @"\ASUSInsProdVideo.exe", output);
            string final = Programs.FinalMovie(programFiles);
            // InstallPath does not wait for what it starts, so this polls for up to 60 seconds.
            Stopwatch waited = Stopwatch.StartNew();
            while ((Programs.SearchKeyExists() || !File.Exists(final)) && waited.ElapsedMilliseconds < 60000)
            {
                Thread.Sleep(200);
            }
            Assert.False(Programs.SearchKeyExists());
            Assert.Equal(movie, File.ReadAllBytes(final));
        }

        [Fact]
        public void WithoutTheKeyItSaysSoAndStartsNothing()
        {
            Programs.DeleteSearchKey();

            string output = Programs.Run("InstallPath", Programs.NewFolder());

            // The exact match shows that no path was printed.
            Assert.Equal("Null Masterkey!\nCan not Get Default Directory Value\n", output);
        }
    }
}
