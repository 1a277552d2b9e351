using System;
using System.IO;
using System.IO.Compression;
using Xunit;

// The tests set CQGlobals' static state (data paths, activation): run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CallQ.Tests
{
    // CQGlobals builds pack:// URIs when it is first touched: register the scheme first.
    static class TestSupport
    {
        static TestSupport()
        {
            // This guard is needed because UriParser.Register throws if the scheme is already
            // registered. The -1 gives the scheme no default port.
            if (!UriParser.IsKnownScheme("pack"))
            {
                UriParser.Register(new GenericUriParser(GenericUriParserOptions.GenericAuthority), "pack", -1);
            }
        }

        /// <summary>
        /// This is empty on purpose: calling it runs the static constructor before a test touches
        /// CQGlobals.
        /// </summary>
        public static void Init() { }

        // A path as the program builds it on Windows, joined with backslashes.
        public static string WinPath(params string[] parts)
        {
            return string.Join("\\", parts);
        }

        public static void WriteFile(string path)
        {
            // Only the file's existence matters to the tests that call this.
            File.WriteAllText(path, "x");
        }

        public static string MakeZip(params string[] entries)
        {
            string zipPath = Path.Combine(NewFolder(), "show.zip");
            using (ZipArchive archive = ZipFile.Open(zipPath, ZipArchiveMode.Create))
            {
                foreach (string entry in entries)
                {
                    using (StreamWriter writer = new StreamWriter(archive.CreateEntry(entry).Open()))
                    {
                        // The show info file gets real text so the validators can read a show name
                        // from it; every other entry is "x".
                        writer.Write(entry == WelraRo.CQGlobals.ShowInfoFilename ? ShowInfoText("Archived Show") : "x");
                    }
                }
            }
            return zipPath;
        }

        // The show info file's text, as CQShowInfo saves it.
        public static string ShowInfoText(string showName)
        {
            string dir = NewFolder();
            new WelraRo.CQShowInfo(showName, "Sam", "1 Jan 2026", "A show # in one act").SaveShowInfo(dir);
            return File.ReadAllText(WinPath(dir, WelraRo.CQGlobals.ShowInfoFilename));
        }

        public static string NewFolder()
        {
            // Each call gives a new unique folder, so tests never share files; the folders are not
            // deleted.
            string dir = Path.Combine(Path.GetTempPath(), "callq-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
