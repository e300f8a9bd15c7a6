/*
 * Tests Devcon against a stub state folder. The folder holds a devices file with one line per
 * device (instance id, hardware ids, compatible ids, status and an optional INF name), a drivers
 * file of published packages, and a reboot file whose presence marks a pending reboot. Each call
 * rewrites these files and the assertions read them back; only the virtual device's lines may
 * change. GetStatus gives 0 for Started, 1 for Disabled, 2 for Disconnected, 4 for Problem and -1
 * for Stopped or no device, while the other calls give 0 on success, 1 with a pending reboot and 2
 * on failure.
 */
using System.Linq;
using Xunit;

namespace Tests.Drivers
{
    public class DevconTests
    {
        [Fact]
        public void InstallPublishesTheInfAndTheDeviceReportsIt()
        {
            // Install publishes the INF as oem1.inf, whose version and date come back from its
            // DriverVer line.
            using (StubState state = new StubState(StubState.Device, StubState.OtherDevice))
            {
                Assert.Equal(0, Devcon.Install(state.Inf(), state.Log.Add));
                Assert.Equal("oem1.inf", Devcon.GetSystemInfName(state.Log.Add, true));
                Assert.Equal("1.3.1.0", Devcon.GetSystemInfVersion(state.Log.Add));
                Assert.Equal("08/01/2026", Devcon.GetSystemInfDate(state.Log.Add));
                Assert.Equal(0, Devcon.GetStatus(state.Log.Add, true));
                // The other device's line must gain no oem INF name.
                Assert.DoesNotContain("oem", state.Read("devices")[1]);
            }
        }

        [Fact]
        public void InstallRefusesAMissingInf()
        {
            using (StubState state = new StubState(StubState.Device))
            {
                // A missing INF gives 2, and no drivers file is created.
                Assert.Equal(2, Devcon.Install(state.Folder + "/missing.inf", state.Log.Add));
                Assert.False(System.IO.File.Exists(state.Folder + "/drivers"));
            }
        }

        [Fact]
        public void DisableThenEnableChangeOnlyTheVirtualDevice()
        {
            using (StubState state = new StubState(StubState.Device, StubState.OtherDevice))
            {
                // After Disable the virtual device reads as 1, while the other device's line stays
                // Started.
                Assert.Equal(0, Devcon.Disable());
                Assert.Equal(1, Devcon.GetStatus(state.Log.Add, true));
                Assert.Contains("|Started", state.Read("devices")[1]);
                Assert.Equal(0, Devcon.Enable());
                Assert.Equal(0, Devcon.GetStatus(state.Log.Add, true));
            }
        }

        [Fact]
        public void DevicesNamingTheIdAmongManyHardwareIdsOrAsCompatibleIdMatch()
        {
            // Over 4096 characters of hardware ids: Devcon's first buffer is too small and it retries.
            string manyIds = string.Join(";", Enumerable.Range(0, 300).Select(i => @"USB\VID_0000&PID_" + i.ToString("D4"))) + @";ROOT\RalbeVex";
            // Two devices must match: the first names the id last among many hardware ids, the
            // second only as a compatible id. Both end up disabled.
            using (StubState state = new StubState(@"USB\0001|" + manyIds + "||Started|", @"USB\0002|USB\OTHER|ROOT\RalbeVex|Started|"))
            {
                Assert.Equal(0, Devcon.Disable());
                Assert.All(state.Read("devices"), line => Assert.Contains("|Disabled", line));
            }
        }

        [Fact]
        public void RestartStartsADeviceWithAProblem()
        {
            using (StubState state = new StubState(StubState.Device.Replace("Started", "Problem")))
            {
                // A device with status Problem gives 4, and Restart brings it back to Started.
                Assert.Equal(4, Devcon.GetStatus(state.Log.Add, true));
                Assert.Equal(0, Devcon.Restart());
                Assert.Equal(0, Devcon.GetStatus(state.Log.Add, true));
            }
        }

        [Fact]
        public void RemoveDeletesOnlyTheVirtualDeviceWhoseStatusIsThenUnknown()
        {
            // A second virtual device instance differs only in its instance suffix. Remove deletes
            // both and rewrites the other device's line without its trailing separator.
            using (StubState state = new StubState(StubState.Device, StubState.OtherDevice, StubState.Device.Replace(@"\0000", @"\0001")))
            {
                Assert.Equal(0, Devcon.Remove());
                Assert.Equal(new[] { StubState.OtherDevice.TrimEnd('|') }, state.Read("devices"));
                // With no virtual device left, the status is -1.
                Assert.Equal(-1, Devcon.GetStatus(state.Log.Add, true));
            }
        }

        [Fact]
        public void PendingRebootGivesOne()
        {
            using (StubState state = new StubState(StubState.Device))
            {
                // An empty reboot file is enough to make both Disable and UpdateNI return 1.
                state.Write("reboot");
                Assert.Equal(1, Devcon.Disable());
                Assert.Equal(1, Devcon.UpdateNI(state.Inf(), state.Log.Add));
            }
        }

        [Fact]
        public void EnumerationWithoutDeviceListFails()
        {
            using (StubState state = new StubState())
            {
                // Without the devices file enumeration fails, so Enable returns 2.
                System.IO.File.Delete(state.Folder + "/devices");
                Assert.Equal(2, Devcon.Enable());
            }
        }

        [Fact]
        public void UpdateRecordsAPresentInfAndRefusesAMissingOne()
        {
            using (StubState state = new StubState(StubState.Device, StubState.OtherDevice))
            {
                // A missing INF gives 2. A present one appends oem1.inf to the virtual device's
                // line only.
                Assert.Equal(2, Devcon.Update(state.Folder + "/missing.inf", state.Log.Add));
                Assert.Equal(0, Devcon.Update(state.Inf(), state.Log.Add));
                Assert.Equal(StubState.Device + "oem1.inf", state.Read("devices")[0]);
                Assert.DoesNotContain("oem", state.Read("devices")[1]);
            }
        }

        [Fact]
        public void UpdateFailsWithTheErrorCodeWhenNoDeviceHasTheId()
        {
            using (StubState state = new StubState(StubState.OtherDevice))
            {
                // No device carries the id, so Update returns 2 and logs the error code of
                // UpdateDriverForPlugAndPlayDevices.
                Assert.Equal(2, Devcon.Update(state.Inf(), state.Log.Add));
                Assert.Contains(state.Log, line => line.Contains("UpdateDriverForPlugAndPlayDevices failed with error code: -536870389"));
            }
        }

        [Fact]
        public void RemoveAllDriversRemovesEveryPackageOfTheOriginalName()
        {
            using (StubState state = new StubState(StubState.Device + "oem3.inf"))
            {
                // Two packages carry the device's INF name in different letter case, and one
                // carries another INF. The match ignores case, so only oem2.inf survives, and the
                // device line loses its oem3.inf reference.
                state.Write("drivers", "oem1.inf|ralbevex.inf|1.3.0.0|01/01/2026", "oem2.inf|other.inf|2.0.0.0|01/01/2026", "oem3.inf|RalbeVex.inf|1.3.1.0|08/01/2026");
                Assert.Equal(0, Devcon.RemoveAllDrivers(state.Log.Add));
                Assert.Equal(new[] { "oem2.inf|other.inf|2.0.0.0|01/01/2026" }, state.Read("drivers"));
                Assert.Equal(new[] { StubState.Device.TrimEnd('|') }, state.Read("devices"));
            }
        }

        [Fact]
        public void UninstallRefusesEmptyQuotedAndUnknownNames()
        {
            using (StubState state = new StubState(StubState.Device))
            {
                state.Write("drivers", "oem1.inf|ralbevex.inf|1.3.1.0|08/01/2026");
                // An empty name, a name with embedded quotes and a switch, and a name absent from
                // the drivers file each give 2, and the single package is kept.
                Assert.Equal(2, Devcon.Uninstall("", true, state.Log.Add));
                Assert.Equal(2, Devcon.Uninstall("oem1.inf\" /force \"", true, state.Log.Add));
                Assert.Equal(2, Devcon.Uninstall("oem7.inf", true, state.Log.Add));
                Assert.Single(state.Read("drivers"));
            }
        }

        [Fact]
        public void RescanSucceeds()
        {
            using (StubState state = new StubState(StubState.Device))
            {
                Assert.Equal(0, Devcon.Rescan(state.Log.Add));
            }
        }

        [Theory]
        [InlineData("Disconnected", 2)]
        [InlineData("Stopped", -1)]
        public void StatusTextMapsToItsCode(string status, int expected)
        {
            using (StubState state = new StubState(StubState.Device.Replace("Started", status)))
            {
                Assert.Equal(expected, Devcon.GetStatus(state.Log.Add, true));
            }
        }
    }
}
