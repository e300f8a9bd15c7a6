using NAudio.CoreAudioApi.Interfaces;
using NAudio.CoreAudioApi;
using System;
using System.Runtime.InteropServices;

namespace AudioPolicyConfig
{
	/// <summary>
	/// NAudio's HRESULT valuetype wrapper
	/// </summary>
	struct HRESULT
	{
		public int Value;

		public static implicit operator int(HRESULT hr)
		{
			return hr.Value;
		}

		public static implicit operator HRESULT(int value)
		{
			return new HRESULT { Value = value };
		}
	}

	/// <summary>
	/// AudioPolicyConfig Client service class. We need this class to check if the audio device (render/capture) is enabled or not
	/// </summary>
	internal class Client
	{
		[DllImport("ole32.dll")]
		private static extern int CoInitialize(IntPtr pvReserved);

		[DllImport("ole32.dll")]
		private static extern void CoUninitialize();

		[DllImport("ole32.dll")]
		private static extern int CoCreateInstance(ref Guid rclsid, IntPtr pUnkOuter, uint dwClsContext, ref Guid riid, out IntPtr ppv);

		private static Guid CLSID_PolicyConfig = new Guid("870af99c-171d-4f9e-af0d-e63df40c2bc9");
		private static Guid IID_IPolicyConfig = new Guid("f8679f50-850a-41cf-9c72-430f290290c8");

		/// <summary>
		/// Sets the endpoint visibility for a given endpoint ID with NAudio
		/// </summary>
		/// <param name="pwstrEndpointId">Endpoint Id</param>
		/// <param name="visible">True if wants to enable, false if wants to disable</param>
		/// <returns>Result as int</returns>
		public static int SetEndpointVisibility(string pwstrEndpointId, bool visible)
		{
			// COM is initialised and uninitialised around each call, so every call is
			// self-contained.
			CoInitialize(IntPtr.Zero);

			IntPtr ppv;
			// PolicyConfig is created in-process (CLSCTX_INPROC_SERVER = 1).
			int hresult = CoCreateInstance(ref CLSID_PolicyConfig, IntPtr.Zero, 1, ref IID_IPolicyConfig, out ppv); // CLSCTX_INPROC_SERVER = 1

			if (hresult == 0)// S_OK = 0 (0x00000000)
			{
				// Create an instance using NAudio/ComInterop
				IPolicyConfig policyConfig = (IPolicyConfig)Marshal.GetObjectForIUnknown(ppv);
				// The wrapper holds its own reference, so the one CoCreateInstance gave is released.
				Marshal.Release(ppv);

				// We got what we want, policyConfig is the object, we can execute any method
				hresult = policyConfig.SetEndpointVisibility(pwstrEndpointId, visible);

				// Dispose the object manually to avoid memory leaks
				Marshal.ReleaseComObject(policyConfig);
			}

			// CoUninitialize runs even if CoCreateInstance fails, balancing CoInitialize; a
			// failure HRESULT is returned to the caller unchanged.
			CoUninitialize();
			// else E_NOINTERFACE 0x80004002

			return hresult;
		}
	}
}

/// <summary>
/// Finds the virtual device's audio endpoints through NAudio's Core Audio wrappers
/// </summary>
internal static class AudioMgmt
{
	/// <summary>
	/// Name of the virtual device's endpoints, the device of Devcon's ROOT\RalbeVex
	/// </summary>
	private const string deviceName = "RalbeVex";

	/// <summary>
	/// Gets the virtual device's endpoint for the flow, in any state
	/// </summary>
	/// <param name="flow">Render or Capture</param>
	/// <param name="logFn">Log function</param>
	/// <returns>The endpoint, or null when there is none or Core Audio fails</returns>
	public static MMDevice GetInstance(DataFlow flow, Action<string> logFn)
	{
		try
		{
			MMDeviceEnumerator enumerator = new MMDeviceEnumerator();

			foreach (MMDevice device in enumerator.EnumerateAudioEndPoints(flow, DeviceState.All))
			{
				if (device.DeviceFriendlyName == deviceName)
				{
					return device;
				}
			}

			logFn($"[AudioMgmt GetInstance] No {flow} endpoint of {deviceName} found");
		}
		catch (Exception ex)
		{
			logFn($"[AudioMgmt GetInstance] Core Audio failed for {flow}: {ex.Message}");
		}

		return null;
	}

	/// <summary>
	/// True while the endpoint carries sound
	/// </summary>
	public static bool IsPlayingAudio(MMDevice device, Action<string> logFn)
	{
		return device.AudioMeterInformation.MasterPeakValue > 0;
	}
}
