using System;
using System.IO;
using BellaLin.Models.Util;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BellaLin.Tests
{
    /// <summary>
    /// The program's install folder for the test run: a new temporary folder, given through the
    /// fallback path that IniUtil uses when no bcuinfo.inf lies beside the executable.
    /// </summary>
    public static class InstallFolder
    {
        public static readonly string Path = Create();

        private static string Create()
        {
            var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "bellalin-" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(path);
            IniUtil.defaultInstallPath = path;
            return path;
        }

        public static string Data(string name)
        {
            return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(InstallFolder).Assembly.Location), "Data", name);
        }
    }
}
