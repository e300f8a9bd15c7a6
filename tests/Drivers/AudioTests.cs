/*
 * Tests the audio endpoint helpers of DriversGenericMethods and AudioPolicyConfig.Client against a
 * stub state folder. Its endpoints file holds one pipe-separated line per endpoint: id, a flag
 * that is 0 on the render lines and 1 on the capture ones, device name, state and peak value.
 * State 1 is enabled and 2 disabled. The helpers rewrite this file, so each test reads the lines
 * back, and log lines go to state.Log.
 */
using Xunit;

namespace Tests.Drivers
{
    public class AudioTests
    {
        private const string Render = "{0.0.0.00000000}.{5a1f0001}";
        private const string Capture = "{0.0.1.00000000}.{5a1f0002}";

        /// <summary>
        /// A state with the virtual device and its two endpoints, beside another card's endpoint.
        /// </summary>
        private static StubState Endpoints(string renderState, string capture)
        {
            // The devices file holds the started virtual device. The third endpoint belongs to
            // another card, and every helper must leave it alone.
            StubState state = new StubState(StubState.Device);
            state.Write("endpoints", Render + "|0|RalbeVex|" + renderState, capture, "{0.0.0.00000000}.{77aa0003}|0|Other Card|2|0");
            return state;
        }

        /// <summary>
        /// Builds the capture endpoint's line with the given state and peak, peak 0 by default.
        /// </summary>
        private static string Endpoint(string state, string peak = "0")
        {
            return Capture + "|1|RalbeVex|" + state + "|" + peak;
        }

        [Fact]
        public void EnableMakesDisabledEndpointsActive()
        {
            using (StubState state = Endpoints("2|0", Endpoint("2")))
            {
                // The device is marked Disabled first, so enabling also has to start it, which the
                // last check reads from the devices file.
                state.Write("devices", StubState.Device.Replace("Started", "Disabled"));
                DriversGenericMethods.EnableAudioDevices(state.Log.Add);
                // State 2 becomes 1 on both endpoints of the device, while the other card's
                // endpoint stays at 2.
                Assert.Equal(new[] { Render + "|0|RalbeVex|1|0", Endpoint("1"), "{0.0.0.00000000}.{77aa0003}|0|Other Card|2|0" }, state.Read("endpoints"));
                Assert.Contains("|Started", state.Read("devices")[0]);
            }
        }

        [Fact]
        public void DisableHidesAPlayingEndpointAndAnIdleOneOnlyWithForce()
        {
            using (StubState state = Endpoints("1|0.5", Endpoint("1")))
            {
                DriversGenericMethods.DisableAudioDevices(state.Log.Add);
                // Without force, the render endpoint with peak 0.5 goes to 2, while the idle
                // capture endpoint stays at 1. The forced call then sets it to 2 as well.
                Assert.Equal(new[] { Render + "|0|RalbeVex|2|0.5", Endpoint("1") }, new[] { state.Read("endpoints")[0], state.Read("endpoints")[1] });
                DriversGenericMethods.DisableAudioDevices(state.Log.Add, true);
                Assert.Equal(Endpoint("2"), state.Read("endpoints")[1]);
            }
        }

        /// <summary>
        /// Both enabled gives 0. A disabled render endpoint gives 1 and a disabled capture endpoint
        /// gives 2, so render adds 1 and capture adds 2.
        /// </summary>
        [Theory]
        [InlineData("1|0", "1", 0)]
        [InlineData("2|0", "1", 1)]
        [InlineData("1|0", "2", 2)]
        public void EnabledCheckMasksDisabledFlows(string renderState, string captureState, int expected)
        {
            using (StubState state = Endpoints(renderState, Endpoint(captureState)))
            {
                Assert.Equal(expected, DriversGenericMethods.AreAudioDevicesEnabled(state.Log.Add));
            }
        }

        [Fact]
        public void EnabledCheckGivesFourWithoutTheDeviceEndpoint()
        {
            // The only capture endpoint belongs to another card, so the device has none. The check
            // returns 4 and logs the missing endpoint.
            using (StubState state = Endpoints("1|0", "{0.0.1.00000000}.{77aa0004}|1|Other Card|1|0"))
            {
                Assert.Equal(4, DriversGenericMethods.AreAudioDevicesEnabled(state.Log.Add));
                Assert.Contains(state.Log, line => line.Contains("No Capture endpoint of RalbeVex"));
            }
        }

        [Fact]
        public void SetEndpointVisibilityHidesShowsAndFailsForAnUnknownId()
        {
            using (StubState state = Endpoints("1|0", Endpoint("1")))
            {
                // A result of 0 means success: hiding sets the state to 2 and showing sets it back
                // to 1. An id not in the file gives a nonzero result.
                Assert.Equal(0, AudioPolicyConfig.Client.SetEndpointVisibility(Capture, false));
                Assert.Equal(Endpoint("2"), state.Read("endpoints")[1]);
                Assert.Equal(0, AudioPolicyConfig.Client.SetEndpointVisibility(Capture, true));
                Assert.Equal(Endpoint("1"), state.Read("endpoints")[1]);
                Assert.NotEqual(0, AudioPolicyConfig.Client.SetEndpointVisibility("{0.0.1.00000000}.{missing}", true));
            }
        }

        [Fact]
        public void Regsvr32IsInTheSystemDirectory()
        {
            // The expected path is built from Environment.SystemDirectory, so it follows whatever
            // the running system reports.
            Assert.Equal(System.IO.Path.Combine(System.Environment.SystemDirectory, "regsvr32.exe"), DriversGenericMethods.GetRegsvr32Path());
        }
    }
}
