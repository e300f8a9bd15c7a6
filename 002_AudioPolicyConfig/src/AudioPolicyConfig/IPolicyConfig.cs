using System.Runtime.InteropServices;

namespace AudioPolicyConfig
{
	/// <summary>
	/// The PolicyConfig COM interface. Its methods stand in vtable order; only SetEndpointVisibility
	/// is called, the ones before it hold their slots.
	/// </summary>
	[ComImport]
	[Guid("f8679f50-850a-41cf-9c72-430f290290c8")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IPolicyConfig
	{
		[PreserveSig]
		HRESULT GetMixFormat();

		[PreserveSig]
		HRESULT GetDeviceFormat();

		[PreserveSig]
		HRESULT ResetDeviceFormat();

		[PreserveSig]
		HRESULT SetDeviceFormat();

		[PreserveSig]
		HRESULT GetProcessingPeriod();

		[PreserveSig]
		HRESULT SetProcessingPeriod();

		[PreserveSig]
		HRESULT GetShareMode();

		[PreserveSig]
		HRESULT SetShareMode();

		[PreserveSig]
		HRESULT GetPropertyValue();

		[PreserveSig]
		HRESULT SetPropertyValue();

		[PreserveSig]
		HRESULT SetDefaultEndpoint();

		/// <summary>
		/// Shows (enables) or hides (disables) the endpoint
		/// </summary>
		[PreserveSig]
		HRESULT SetEndpointVisibility([MarshalAs(UnmanagedType.LPWStr)] string wszDeviceId, [MarshalAs(UnmanagedType.Bool)] bool bVisible);
	}
}
