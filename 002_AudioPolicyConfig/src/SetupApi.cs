using System;
using System.Runtime.InteropServices;

/// <summary>
/// Setupapi.dll class, enumerates the devices and changes their state through the class installer
/// </summary>
internal static class SetupApi
{
	/// <summary>
	/// Builds a device information set of the devices that match the flags
	/// </summary>
	/// <param name="ClassGuid">Setup class of the devices (ignored with DIGCF_ALLCLASSES)</param>
	/// <param name="Enumerator">PnP enumerator or instance id to filter on (NULL for all)</param>
	/// <param name="hwndParent">HWND of the window parent (NULL)</param>
	/// <param name="Flags">DIGCF_ flags</param>
	/// <param name="DeviceInfoSet">Existing set to add to (NULL for a new one)</param>
	/// <param name="MachineName">Remote machine (NULL for local PC)</param>
	/// <param name="Reserved">Must be NULL</param>
	/// <returns>Handle to the device information set, INVALID_HANDLE_VALUE (-1) on failure</returns>
	[DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode)]
	public static extern IntPtr SetupDiGetClassDevsEx(ref Guid ClassGuid, string Enumerator, IntPtr hwndParent, uint Flags, IntPtr DeviceInfoSet, string MachineName, IntPtr Reserved);

	/// <summary>
	/// Gets the class and the machine of a device information set
	/// </summary>
	[DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode)]
	public static extern bool SetupDiGetDeviceInfoListDetail(IntPtr DeviceInfoSet, ref SP_DEVINFO_LIST_DETAIL_DATA DeviceInfoSetDetailData);

	/// <summary>
	/// Gets the device at MemberIndex of the set; false with ERROR_NO_MORE_ITEMS past the last one
	/// </summary>
	[DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode)]
	public static extern bool SetupDiEnumDeviceInfo(IntPtr DeviceInfoSet, uint MemberIndex, ref SP_DEVINFO_DATA DeviceInfoData);

	/// <summary>
	/// Reads a registry property of a device (SPDRP_ value) into PropertyBuffer
	/// </summary>
	/// <param name="PropertyRegDataType">Registry type of the property (REG_MULTI_SZ = 7)</param>
	/// <param name="PropertyBufferSize">Buffer size in bytes</param>
	/// <param name="RequiredSize">Size the property needs, in bytes</param>
	/// <returns>False with ERROR_INSUFFICIENT_BUFFER (122) when the buffer is too small</returns>
	[DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode)]
	public static extern bool SetupDiGetDeviceRegistryProperty(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, uint Property, out uint PropertyRegDataType, [Out] char[] PropertyBuffer, uint PropertyBufferSize, out uint RequiredSize);

	/// <summary>
	/// Frees a device information set
	/// </summary>
	[DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode)]
	public static extern bool SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);

	/// <summary>
	/// Sets the parameters of the next class installer call, given by the header that heads them
	/// </summary>
	/// <param name="ClassInstallParamsSize">Size of the whole parameter struct, in bytes</param>
	[DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode)]
	public static extern bool SetupDiSetClassInstallParams(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, ref SP_CLASSINSTALL_HEADER ClassInstallParams, int ClassInstallParamsSize);

	/// <summary>
	/// Calls the class installer with the given DIF_ function (DIF_REMOVE = 5, DIF_PROPERTYCHANGE = 18)
	/// </summary>
	[DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode)]
	public static extern bool SetupDiCallClassInstaller(uint InstallFunction, IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData);

	/// <summary>
	/// Gets the install parameters of a device; its Flags carry DI_NEEDRESTART and DI_NEEDREBOOT
	/// </summary>
	[DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode)]
	public static extern bool SetupDiGetDeviceInstallParams(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, ref SP_DEVINSTALL_PARAMS DeviceInstallParams);

	/// <summary>
	/// Sets whether setup may show UI
	/// </summary>
	/// <param name="NonInteractiveFlag">True for no UI</param>
	/// <returns>The previous mode</returns>
	[DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode)]
	public static extern bool SetupSetNonInteractiveMode(bool NonInteractiveFlag);
}

/// <summary>
/// A device of a device information set
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct SP_DEVINFO_DATA
{
	public int cbSize;
	public Guid ClassGuid;
	public int DevInst;
	public IntPtr Reserved;
}

/// <summary>
/// The class and the machine of a device information set
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
internal struct SP_DEVINFO_LIST_DETAIL_DATA
{
	public int cbSize;
	public Guid ClassGuid;
	public IntPtr RemoteMachineHandle;
	// SP_MAX_MACHINENAME_LENGTH
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 263)]
	public string RemoteMachineName;
}

/// <summary>
/// Heads every class installer parameter struct
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct SP_CLASSINSTALL_HEADER
{
	public int cbSize;
	public uint InstallFunction;
}

/// <summary>
/// DIF_PROPERTYCHANGE parameters: the DICS_ state change and its DICS_FLAG_ scope
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct SP_PROPCHANGE_PARAMS
{
	public SP_CLASSINSTALL_HEADER ClassInstallHeader;
	public uint StateChange;
	public uint Scope;
	public uint HwProfile;
}

/// <summary>
/// DIF_REMOVE parameters: the DI_REMOVEDEVICE_ scope and its hardware profile
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct SP_REMOVEDEVICE_PARAMS
{
	public SP_CLASSINSTALL_HEADER ClassInstallHeader;
	public uint Scope;
	public uint HwProfile;
}

/// <summary>
/// The install parameters of a device
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
internal struct SP_DEVINSTALL_PARAMS
{
	public int cbSize;
	public uint Flags;
	public uint FlagsEx;
	public IntPtr hwndParent;
	public IntPtr InstallMsgHandler;
	public IntPtr InstallMsgHandlerContext;
	public IntPtr FileQueue;
	public UIntPtr ClassInstallReserved;
	public uint Reserved;
	// MAX_PATH
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
	public string DriverPath;
}
