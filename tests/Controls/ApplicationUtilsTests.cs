using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using CustomControlsNameSpace;
using Xunit;

namespace Tests.Controls
{
    public class ApplicationUtilsTests
    {
        /// <summary>
        /// Runs a copy of sleep under each name, as processes of this user, while the check runs.
        /// </summary>
        private static bool WhileRunning(Func<bool> check, params string[] names)
        {
            string folder = Path.Combine(Path.GetTempPath(), "apps-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Process[] processes = names.Select(name =>
            {
                string path = Path.Combine(folder, name);
                if (!File.Exists(path))
                    File.Copy("/bin/sleep", path);
                return Process.Start(path, "30");
            }).ToArray();
            try
            {
                Thread.Sleep(300);
                return check();
            }
            finally
            {
                foreach (Process process in processes)
                    process.Kill();
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void AppRunsTwiceOnlyWhenTwoProcessesOfThisUserHaveItsName()
        {
            Assert.False(WhileRunning(() => ApplicationUtils.CheckAppRunning("ccsolo"), "ccsolo"));
            Assert.True(WhileRunning(() => ApplicationUtils.CheckAppRunning("ccpair"), "ccpair", "ccpair"));
        }

        [Fact]
        public void FamilyCountsTheInstallerAndTheProgramTogether()
        {
            Assert.True(WhileRunning(() => ApplicationUtils.CheckFamilyAppRunning("ccfam Installer"), "ccfam Installer", "ccfam"));
            Assert.False(WhileRunning(() => ApplicationUtils.CheckAppRunning("ccfam Installer"), "ccfam Installer", "ccfam"));
        }
    }
}
