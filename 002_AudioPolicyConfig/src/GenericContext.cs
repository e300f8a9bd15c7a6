using System;

/// <summary>
/// State that Devcon's control methods hand to ControlCallback for every matching device
/// </summary>
internal struct GenericContext
{
	/// <summary>
	/// DICS_ state change to apply: 1 enable, 2 disable, 3 property change (restart); 0 removes
	/// the device
	/// </summary>
	public uint control;

	/// <summary>
	/// Set when a device needs a reboot for the change to take effect
	/// </summary>
	public bool reboot;

	/// <summary>
	/// Number of devices changed
	/// </summary>
	public int count;

	public char[] strReboot;
	public char[] strFail;
	public char[] strSuccess;
}

/// <summary>
/// Called by Devcon.EnumerateDevices for every device that matches; a nonzero result stops the
/// enumeration and becomes its exit code
/// </summary>
internal delegate int CallbackFunc(IntPtr Devs, SP_DEVINFO_DATA DevInfo, uint Index, ref GenericContext Context);
