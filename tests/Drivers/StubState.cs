using System;
using System.Collections.Generic;
using System.IO;

namespace Tests.Drivers
{
    /// <summary>
    /// A state folder for the Windows stand-ins, named to them by STUBS_STATE while it lives.
    /// </summary>
    internal sealed class StubState : IDisposable
    {
        public const string Device = @"ROOT\RalbeVex\0000|ROOT\RalbeVex||Started|";
        public const string OtherDevice = @"PCI\VEN_1234\0001|PCI\VEN_1234;PCI\CC_0403|PCI\CC_04|Started|";

        public readonly string Folder = Path.Combine(Path.GetTempPath(), "stubs-" + Guid.NewGuid().ToString("N"));
        public readonly List<string> Log = new List<string>();

        public StubState(params string[] devices)
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("STUBS_STATE", Folder);
            Write("devices", devices);
        }

        public void Write(string name, params string[] lines)
        {
            File.WriteAllLines(Path.Combine(Folder, name), lines);
        }

        public string[] Read(string name)
        {
            return File.ReadAllLines(Path.Combine(Folder, name));
        }

        /// <summary>
        /// Writes an INF named as Devcon's originalName, for the virtual device, and gives its path.
        /// </summary>
        public string Inf(string driverVer = "08/01/2026,1.3.1.0")
        {
            string path = Path.Combine(Folder, "ralbevex.inf");
            File.WriteAllText(path, "[Version]\nSignature=\"$WINDOWS NT$\"\nDriverVer = " + driverVer + "\n\n[Models]\n%DeviceDesc% = Install, ROOT\\RalbeVex\n");
            return path;
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
