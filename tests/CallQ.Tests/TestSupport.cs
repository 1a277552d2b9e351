using System;
using System.IO;

namespace CallQ.Tests
{
    // CQGlobals builds pack:// URIs when it is first touched: register the scheme first.
    static class TestSupport
    {
        static TestSupport()
        {
            if (!UriParser.IsKnownScheme("pack"))
            {
                UriParser.Register(new GenericUriParser(GenericUriParserOptions.GenericAuthority), "pack", -1);
            }
        }

        public static void Init() { }

        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "callq-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
