using System;
using System.Runtime.InteropServices;

/// <summary>
/// Newdev.dll class, provides install/update methods for drivers and the .inf
/// </summary>
internal class Newdev
{
	/// <summary>
	/// Forces the install
	/// </summary>
	public static uint INSTALLFLAG_FORCE = 0x00000001;

	/// <summary>
	/// No newer inf version check
	/// </summary>
	public static uint INSTALLFLAG_READONLY = 0x00000002;

	/// <summary>
	/// Use non interactive mode
	/// </summary>
	public static uint INSTALLFLAG_NONINTERACTIVE = 0x00000004;

	/// <summary>
	/// [reserved]
	/// </summary>
	public static uint INSTALLFLAG_BITS = 0x00000007;

	/// <summary>
	/// Updates the device driver
	/// </summary>
	/// <param name="hwndParent">HWND of the windows parent if not headless install (NULL)</param>
	/// <param name="HardwareId">Device Id</param>
	/// <param name="FullInfPath">Full path to the INF</param>
	/// <param name="InstallFlags">Install flags</param>
	/// <param name="bRebootRequired">True if reboot is required</param>
	[DllImport("newdev.dll", SetLastError = true, CharSet = CharSet.Unicode)]
	public static extern bool UpdateDriverForPlugAndPlayDevices(
		IntPtr hwndParent,
		[MarshalAs(UnmanagedType.LPWStr)] string HardwareId,
		[MarshalAs(UnmanagedType.LPWStr)] string FullInfPath,
		uint InstallFlags,
		out bool bRebootRequired);
}
