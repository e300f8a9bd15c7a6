using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using NAudio.CoreAudioApi;
using Microsoft.Win32;

internal static class DriversGenericMethods
{
	/// <summary>
	/// Gets the full path for regsvr32 on the system
	/// </summary>
	public static string GetRegsvr32Path()
	{
		return Path.Combine(Environment.SystemDirectory, "regsvr32.exe");
	}

	/// <summary>
	/// Enables active audio devices using the NAudio library.
	/// Some pretty reliable sources:
	/// using AudioPolicyConfig from https://stackoverflow.com/questions/72019425/get-property-value-of-endpoint-audio-device-in-c-sharp
	/// </summary>
	public static void EnableAudioDevices(Action<string> logFn)
	{
		try
		{
			bool enabledRenderDevice = false;
			bool enabledCaptureDevice = false;

			// Enabling using devcon to enable all
			int ret = Devcon.Enable();

			if (ret != 0)
			{
				logFn($"[EnableAudioDevices] Devcon.Enable returned: {ret}");
			}

			// we cannot use devcon.Enable for the audio's ending code. It doesn't return failure, it just fails to open on NAudio
			logFn($"[EnableAudioDevices] Checking if the devices are enabled");

			// Up to 3 passes; each pass skips an endpoint once it is already enabled.
			for (int i = 0; i < 3 && !(enabledRenderDevice && enabledCaptureDevice); ++i)
			{
				// some times we need a maximum of 3 loops for renderWasMuted. Majority of other checks just 1
				if (!enabledRenderDevice)
				{
					var renderDevice = AudioMgmt.GetInstance(DataFlow.Render, logFn);
					
					if (renderDevice == null)
					{
						logFn($"[EnableAudioDevices] Couldn't get render device instance.");
					}
					else
					{
						if (renderDevice.State == DeviceState.Disabled || renderDevice.State == DeviceState.NotPresent)
						{
							logFn($"[EnableAudioDevices] Render device requires to be enabled; current state: {renderDevice.State}");

							// Endpoint visibility is set because the driver enable alone may leave
							// the endpoint disabled in Core Audio.
							int hresult = AudioPolicyConfig.Client.SetEndpointVisibility(renderDevice.ID, true);
							if (hresult != 0)
							{
								logFn($"[EnableAudioDevices] Error in AudioPolicyConfig.Client.SetEndpointVisibility for render device. HRESULT: {hresult}");
							}
							else
							{
								enabledRenderDevice = true;
							}
						}

						// The state is re-read after the visibility change, so an endpoint that
						// was already active counts as enabled.
						if (renderDevice.State == DeviceState.Active)
						{
							enabledRenderDevice = true;
						}
					}
				}

				if (!enabledCaptureDevice)
				{
					var captureDevice = AudioMgmt.GetInstance(DataFlow.Capture, logFn);
					
					if (captureDevice == null)
					{
						logFn($"[EnableAudioDevices] Couldn't get capture device instance.");
					}
					else
					{
						if (captureDevice.State == DeviceState.Disabled || captureDevice.State == DeviceState.NotPresent )
						{
							logFn($"[EnableAudioDevices] Capture device requires to be enabled; current state: {captureDevice.State}");

							int hresult = AudioPolicyConfig.Client.SetEndpointVisibility(captureDevice.ID, true);
							if (hresult != 0)
							{
								logFn($"[EnableAudioDevices] Error in AudioPolicyConfig.Client.SetEndpointVisibility for capture device. HRESULT: {hresult}");
							}
							else
							{
								enabledCaptureDevice = true;
							}
						}

						if (captureDevice.State == DeviceState.Active )
						{
							enabledCaptureDevice = true;
						}
					}
				}
			}

		} catch (Exception ex)
		{
			logFn($"[EnableAudioDevices] Error: " + ex.Message);
		}
	}

	/// <summary>
	/// Disables the audio devices using the NAudio library.
	/// Some pretty reliable sources;
	/// using AudioPolicyConfig from https://stackoverflow.com/questions/72019425/get-property-value-of-endpoint-audio-device-in-c-sharp
	/// </summary>
	/// <param name="forceDisable">If true, it'll force the disable method even if the device is not being used</param>
	public static void DisableAudioDevices(Action<string> logFn, bool forceDisable = false)
	{
		// Starting at 1. Which is DataFlow.Capture, 0 is DataFlow.Render
		for (var flow = DataFlow.Capture; flow >= 0; flow -= 1)
		{
			try
			{
				var device = AudioMgmt.GetInstance(flow, logFn);
				
				if (device != null)
				{
					bool isPlaying = AudioMgmt.IsPlayingAudio(device, logFn);
					
					// Endpoints not in use are hidden only when forceDisable is set.
					if (isPlaying || forceDisable)
					{
						logFn("[DisableAudioDevices] " + (flow == DataFlow.Capture ? "Capture" : "Render") + " device is in use; proceed with setting the visibility to false");
						AudioPolicyConfig.Client.SetEndpointVisibility(device.ID, false);
					}

					// give it a few seconds before we check again
					for (var i = 0; i < 3 && isPlaying; ++i)
					{
						isPlaying = AudioMgmt.IsPlayingAudio(device, logFn);
						Thread.Sleep(1000);
					}

					if (isPlaying)
					{
						logFn("[DisableAudioDevices] The " + (flow == DataFlow.Render ? "Render" : "Capture") + " device is still in use. A system reboot might be required. We will see the result from devcon");
					}
				}
			}
			catch (Exception ex)
			{
				logFn("[DisableAudioDevices] Error when trying to disable " + (flow == DataFlow.Render ? "Render" : "Capture") + " device: " + ex.Message);
			}
		}
	}

	/// <summary>
	/// Checks if the audio devices are enabled using the NAudio library.
	/// </summary>
	/// <param name="logFn">Log function</param>
	/// <returns>0b10-> Capture disabled, 0b01-> Render disabled</returns>
	public static int AreAudioDevicesEnabled(Action<string> logFn)
	{
		// Mask result
		int maskedResult = 0;

		// Starting at 1. Which is DataFlow.Capture, 0 is DataFlow.Render
		for (var flow = DataFlow.Capture; flow >= 0; flow -= 1)
		{
			MMDevice device = AudioMgmt.GetInstance(flow, logFn);
			
			if (device == null)
			{
				Console.WriteLine($"Device with flow {flow} not found");
				// Returns 4 as soon as either endpoint is missing, skipping the mask.
				return 4;
			}

			if (device.State != DeviceState.Active)
			{
				Console.WriteLine($"Device state is {device.State}");
				
				// Bitmask left shift
				maskedResult |= (1 << ((int) flow));
			}
		}

		// If all active, it's 0, else, it'll have the specific bits.
		return maskedResult;
	}
}
