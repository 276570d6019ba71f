/*
 * Runs TORTERIX when an older movie is present, when the named movie is missing, and when the key
 * or its value is absent.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class TorterixTests
    {
        [Fact]
        public void InstallsTheMovieOverAnOlderOneAndRemovesTheKey()
        {
            byte[] movie = { 1, 2, 3, 4, 5 };
            string programFiles = Programs.NewFolder();
            string final = Programs.FinalMovie(programFiles);
            Directory.CreateDirectory(Path.GetDirectoryName(final));
            // An existing final file makes TORTERIX delete it before its move.
            File.WriteAllText(final, "older movie");
            Programs.SetDefaultDirectory(Programs.InstallFolder(movie));

            Programs.Run("TORTERIX", programFiles);

            Assert.Equal(movie, File.ReadAllBytes(final));
            Assert.False(Programs.SearchKeyExists());
        }

        [Fact]
        public void WhenTheNamedMovieIsMissingItSaysSoAndKeepsTheKey()
        {
            string installFolder = Programs.InstallFolder(new byte[0]);
            // Without Demo.mp4 the copy throws, so no movie reaches its final path and
            // CheckMp4RegKey leaves the key.
            File.Delete(Path.Combine(installFolder, "Demo.mp4"));
            Programs.SetDefaultDirectory(installFolder);
            string programFiles = Programs.NewFolder();

            string output = Programs.Run("TORTERIX", programFiles);
            // The key is checked before cleanup, and cleanup runs before the asserts, so a failure
            // still leaves no key for later tests.
            bool keyKept = Programs.SearchKeyExists();
            Programs.DeleteSearchKey();

            Assert.Contains("The process failed", output);
            Assert.False(File.Exists(Programs.FinalMovie(programFiles)));
            Assert.True(keyKept);
        }

        [Fact]
        public void WithoutTheKeyOrItsValueItSaysSoAndMakesNothing()
        {
            string programFiles = Programs.NewFolder();
            Programs.DeleteSearchKey();
            string noKey = Programs.Run("TORTERIX", programFiles);
            // Null creates the Directory key without DefaultDirectory, so only the second message
            // appears.
            Programs.SetDefaultDirectory(null);
            string noValue = Programs.Run("TORTERIX", programFiles);
            Programs.DeleteSearchKey();

            Assert.Contains("Null Masterkey!", noKey);
            Assert.Contains("Can not Get Default Directory Value", noKey);
            Assert.Contains("Can not Get Default Directory Value", noValue);
            // An empty folder shows the early return comes before any folder is created.
            Assert.Empty(Directory.GetFileSystemEntries(programFiles));
        }
    }
}
