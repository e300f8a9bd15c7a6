using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Devcon class. Provides all the methods needed to install, update or delete a device.
/// </summary>
internal static class Devcon
{
	/// <summary>
	/// Enumerates all the devices, executes the callback provided 
	/// </summary>
	/// <param name="Flags">Enumeration flags</param>
	/// <param name="devId">Full id of the device, it can contain wildcards.
	///						If the device id starts with an @ it must be followed by an 
	///						instance path.</param>
	///	<param name="Callback">Callback that will be executed for every found device</param>
	/// <param name="Context">Context to pass to the callback</param>
	/// <returns>ExitCode</returns>
	public static int EnumerateDevices(uint Flags, string devId, CallbackFunc Callback, ref GenericContext Context)
	{
		IntPtr DeviceInfoSet;
		uint DeviceIndex;

		// Input param for SetupDiGetClassDevsEx
		Guid ClassGuid = Guid.Empty;
		SP_DEVINFO_DATA DeviceInfoData = new SP_DEVINFO_DATA();
		SP_DEVINFO_LIST_DETAIL_DATA DeviceInfoSetDetail = new SP_DEVINFO_LIST_DETAIL_DATA();
		string MachineName = null;

		// 4 = DIGCF_ALLCLASSES
		DeviceInfoSet = SetupApi.SetupDiGetClassDevsEx(ref ClassGuid,
			null,
			IntPtr.Zero,
			(4u | Flags),
			IntPtr.Zero,
			MachineName,
			IntPtr.Zero);

		// SetupDiGetClassDevsEx signals failure with INVALID_HANDLE_VALUE (-1), not with a null
		// handle.
		if (DeviceInfoSet == new IntPtr(-1))
		{
			return 2;
		}

		// cbSize must be set to the managed struct size before the call, or the API rejects the
		// struct.
		DeviceInfoSetDetail.cbSize = Marshal.SizeOf(typeof(SP_DEVINFO_LIST_DETAIL_DATA));
		if (!SetupApi.SetupDiGetDeviceInfoListDetail(DeviceInfoSet, ref DeviceInfoSetDetail))
		{
			SetupApi.SetupDiDestroyDeviceInfoList(DeviceInfoSet);
			return 2;
		}

		// enumerate the driver nodes for the selected device
		DeviceInfoData.cbSize = Marshal.SizeOf(typeof(SP_DEVINFO_DATA));
		// SetupDiEnumDeviceInfo returns false once the index passes the last device, which ends
		// the loop.
		for (DeviceIndex = 0; SetupApi.SetupDiEnumDeviceInfo(DeviceInfoSet, DeviceIndex, ref DeviceInfoData); ++DeviceIndex)
		{
			bool Found = false;
			// The buffer is sized MAX_DEVICE_ID_LEN characters, matching the length passed to
			// CM_Get_Device_ID_Ex.
			char[] Instance = new char[Cfgmgr.MAX_DEVICE_ID_LEN];

			// retrieve the device Instance String
			if (Cfgmgr.CM_Get_Device_ID_Ex(DeviceInfoData.DevInst,
				Instance, Cfgmgr.MAX_DEVICE_ID_LEN, 0, DeviceInfoSetDetail.RemoteMachineHandle) != Cfgmgr.CR_SUCCESS)
			{
				// On failure the instance is left as an empty string so later steps see no id
				// instead of stale data.
				Instance[0] = '\0';
			}

			// match class (1 = SPDRP_HARDWAREID, 2 = SPDRP_COMPATIBLEIDS)
			string[] HardwareIds = GetDevMultiSz(DeviceInfoSet, ref DeviceInfoData, 1u);
			string[] CompatibleIds = GetDevMultiSz(DeviceInfoSet, ref DeviceInfoData, 2u);

			// A device matches when devId equals any hardware id or any compatible id; the match
			// is exact and takes no wildcards.
			if (CompareHwIds(HardwareIds, devId) || CompareHwIds(CompatibleIds, devId))
			{
				Found = true;
			}

			// Execute callback if proceeds.
			if (Found)
			{
				int query = Callback(DeviceInfoSet, DeviceInfoData, DeviceIndex, ref Context);

				if (query != 0)
				{
					// A nonzero callback result stops the enumeration at once and becomes this
					// method's exit code.
					SetupApi.SetupDiDestroyDeviceInfoList(DeviceInfoSet);
					return query;
				}
			}
		} // for

		SetupApi.SetupDiDestroyDeviceInfoList(DeviceInfoSet);
		return 0;
	}

	/// <summary>
	/// Returns the multi-sz property for the specified device
	/// </summary>
	/// <param name="devs">Device info set handle</param>
	/// <param name="devInfo">Device info struct</param>
	/// <param name="prop">Property to retrieve</param>
	/// <returns></returns>
	public static string[] GetDevMultiSz(IntPtr devs, ref SP_DEVINFO_DATA devInfo, UInt32 prop)
	{
		uint reqSz;
		uint regDataType;
		// Starting buffer size in bytes; 8192 bytes holds 4096 UTF-16 chars, plus 2 spare for the
		// double terminator.
		uint bufferSize = 8192;
		uint szChars;

		char[] buffer = new char[(bufferSize / 2) + 2];

		try
		{
			//Get the size of buffer
			while (!SetupApi.SetupDiGetDeviceRegistryProperty(devs, ref devInfo, prop, out regDataType, buffer, bufferSize, out reqSz))
			{
				//ERROR_INSUFFICIENT_BUFFER
				if (Marshal.GetLastWin32Error() != 122)
				{
					// Any error other than ERROR_INSUFFICIENT_BUFFER (122) means the property is
					// missing or unreadable, so null is returned.
					return null;
				}

				// 7 = REG_MULTI_SZ
				if (regDataType != 7)
				{
					// Only REG_MULTI_SZ is parsed; a property of any other type yields null.
					return null;
				}

				// if the buffer wasn't large enough, likely because we didn't allocate enough space
				// for the array of PWSTR strings, realloc the buffer, heap correcting the size of the buffer
				bufferSize = reqSz;
				// Reallocated to the reported size, e.g. reqSz 10000 bytes gives 5000 + 2 chars,
				// and the call is retried.
				buffer = new char[(bufferSize / 2) + 2];
			}

			//double null termination
			szChars = reqSz / 2;
			// reqSz is in bytes, so reqSz / 2 is the char count; the two nulls written there end
			// the list even if the data lacked them.
			buffer[szChars] = '\0';
			buffer[szChars + 1] = '\0';

			return Devcon.GetMultiSzIndexArray(buffer, (int)szChars);
		}
		catch (Exception)
		{
			return null;
		}
	}

	/// <summary>
	/// Gets a multi index string array
	/// </summary>
	/// <param name="multiSz">Strings, each ended by a null, the list ended by an empty one</param>
	/// <param name="szChars">Size of MultiSz</param>
	/// <returns></returns>
	private static string[] GetMultiSzIndexArray(char[] multiSz, int szChars)
	{
		if (multiSz == null)
		{
			return null;
		}
		// Temporary list to store the strings
		List<string> multi_sz_list = new List<string>();
		int currentIndex = 0;

		while (true)
		{
			// Convert char to bytes. Need two bytes because of unicode
			byte[] bytes = Encoding.Unicode.GetBytes(multiSz);
			int z = 0;

			// Scans from currentIndex for the next UTF-16 null, bounded by szChars so it never
			// reads past the returned data.
			for (; z < szChars - currentIndex; ++z)
			{
				if (bytes[(z + currentIndex) * 2] == 0 && bytes[(z + currentIndex) * 2 + 1] == 0)
				{
					break;
				}
			}

			// Convert the range of bytes into a string
			string result = Encoding.Unicode.GetString(bytes, currentIndex * 2, z * 2);
			// An empty string marks the double-null end of the list, so parsing stops at the first
			// empty entry.
			if (string.IsNullOrEmpty(result))
			{
				break;
			}
			multi_sz_list.Add(result);
			// Skips the string and its terminating null, e.g. "ABC" at 0 moves the next start to
			// 4.
			currentIndex = currentIndex + result.Length + 1;
		}

		return multi_sz_list.ToArray();
	}

	/// <summary>
	/// Returns true if any of the supplied Ids matches MatchEntry
	/// </summary>
	/// <param name="ids">Ids to scan</param>
	/// <param name="MatchEntry">Id we're matching</param>
	/// <returns></returns>
	private static bool CompareHwIds(string[] ids, string MatchEntry)
	{

		// A null list, meaning the property was missing or unreadable, never matches.
		if (ids == null)
		{
			return false;
		}

		foreach (string id in ids)
		{
			if (id.CompareTo(MatchEntry) == 0)
			{
				return true;
			}
		}

		return false;
	}

	// Enables device
	public static int Enable()
	{
		GenericContext context = new GenericContext();
		// control is passed as the DICS state change: 1 enable, 2 disable, 3 property change
		// (restart).
		context.control = 1;
		context.reboot = false;
		context.count = 0;
		context.strReboot = new char[80];
		context.strReboot[0] = '\0';
		context.strFail = new char[80];
		context.strFail[0] = '\0';
		context.strSuccess = new char[80];
		context.strSuccess[0] = '\0';

		// 2u is DIGCF_PRESENT, so only devices currently present are enumerated.
		int query = EnumerateDevices(2u, deviceId, ControlCallback, ref context);
		if (context.reboot)
		{
			// A reboot request overrides the enumeration result and is reported as exit code 1.
			return 1;
		}

		return query;
	}

	/// <summary>
	/// Disables the device
	/// </summary>
	/// <returns>ExitCode</returns>
	public static int Disable()
	{
		GenericContext context = new GenericContext();
		context.control = 2;
		context.reboot = false;
		context.count = 0;
		context.strReboot = new char[80];
		context.strReboot[0] = '\0';
		context.strFail = new char[80];
		context.strFail[0] = '\0';
		context.strSuccess = new char[80];
		context.strSuccess[0] = '\0';

		int query = EnumerateDevices(2u, deviceId, ControlCallback, ref context);
		if (context.reboot)
		{
			return 1;
		}

		return query;
	}

	/// <summary>
	/// Restarts the device (via Enable & Disable)
	/// </summary>
	/// <returns>Exit Code</returns>
	public static int Restart()
	{
		GenericContext context = new GenericContext();
		context.control = 3;
		context.reboot = false;
		context.count = 0;
		context.strReboot = new char[80];
		context.strReboot[0] = '\0';
		context.strFail = new char[80];
		context.strFail[0] = '\0';
		context.strSuccess = new char[80];
		context.strSuccess[0] = '\0';

		int query = EnumerateDevices(2u, deviceId, ControlCallback, ref context);
		if (context.reboot)
		{
			return 1;
		}

		return query;
	}

	/// <summary>
	/// Removes the device
	/// </summary>
	/// <returns>Exit code</returns>
	public static int Remove()
	{
		// control is left at its default 0, which the callback sends as a DIF_REMOVE request.
		GenericContext context = new GenericContext();
		context.reboot = false;
		context.count = 0;
		context.strReboot = new char[80];
		context.strReboot[0] = '\0';
		context.strFail = new char[80];
		context.strFail[0] = '\0';
		context.strSuccess = new char[80];
		context.strSuccess[0] = '\0';

		int query = EnumerateDevices(2u, deviceId, ControlCallback, ref context);
		if (context.reboot)
		{
			return 1;
		}

		return query;
	}

	/// <summary>
	/// Updates the device
	/// </summary>
	/// <param name="infPath">Path to the INF to use.</param>
	/// <returns>1 on reboot</returns>
	public static int Update(string infPath, Action<string> logFn)
	{
		bool rebootRequired;

		string hardwareId = deviceId;
		// INSTALLFLAG_FORCE installs the INF even when the current driver is a better match.
		uint installFlags = Newdev.INSTALLFLAG_FORCE;
		string fullInfPath;

		// validate full path
		try
		{
			fullInfPath = Path.GetFullPath(infPath);

			// check for path being too long
			if (fullInfPath.Length >= 260)
			{
				return 2;
			}

			// check that the file exists and can be accessed
			File.GetAttributes(fullInfPath);
		}
		catch (Exception)
		{
			return 2;
		}

		// install driver
		if (!Newdev.UpdateDriverForPlugAndPlayDevices(IntPtr.Zero, hardwareId, fullInfPath, installFlags, out rebootRequired))
		{
			int errorCode = Marshal.GetLastWin32Error();
			logFn($"[Devcon - Update] UpdateDriverForPlugAndPlayDevices failed with error code: {errorCode}");
			return 2;
		}
		if (rebootRequired)
		{
			return 1;
		}

		return 0;
	}

	public static int UpdateNI(string infPath, Action<string> logFn)
	{
		bool originalMode = false;
		try
		{
			// The previous mode is saved so the finally block can restore it on every path,
			// including exceptions.
			originalMode = SetupApi.SetupSetNonInteractiveMode(true);
			return Update(infPath, logFn);
		}
		catch (Exception ex)
		{
			logFn($"[Devcon UpdateNI] exception: {ex.Message}");
			return 2;
		}
		finally
		{
			// restore original mode
			SetupApi.SetupSetNonInteractiveMode(originalMode);
		}
	}


	/// <summary>
	/// Executes the pnputil utility and gets an instance from the simple driver device.
	/// This method is expensive due to we need to execute a command line command.
	/// Use sparingly. The result of this command is cached in the cachedPnPDevice variable 
	/// </summary>
	/// <param name="refresh">If true, executes the utility, otherwise returns the cached result. Defaults to false</param>
	/// <returns>Instance of the system device</returns>
	private static string GetPnPDevice(Action<string> logFn, bool refresh)
	{
		// The pnputil output is cached; pass refresh true after any install, removal or state
		// change, or stale data is returned.
		if (cachedPnPDevice != null && !refresh)
		{
			return cachedPnPDevice;
		}

		// Execute pnputil /enum-devices /instanceid <instanceId> /drivers
		ProcessStartInfo psi = new ProcessStartInfo(
			GetPnputilPath(),
			$"/enum-devices /instanceid {instanceId} /drivers")
		{
			UseShellExecute = false,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			CreateNoWindow = true
		};

		try
		{
			using (Process process = Process.Start(psi))
			{
				string output = process.StandardOutput.ReadToEnd();
				string error = process.StandardError.ReadToEnd();
				process.WaitForExit();

				if (!string.IsNullOrEmpty(error))
				{
					logFn("Error: " + error);
					// Output written to stderr counts as failure and returns "", which leaves the
					// cache untouched.
					return "";
				}

				// The exit codes are not that useful. Use sparingly
				logFn($"[devcon GetPnPDevice] finished, exit code is {process.ExitCode}. Output: {output}");

				cachedPnPDevice = output;
				return output;
			}
		}
		catch (Exception ex)
		{
			logFn("[devcon GetPnPDevice] Failed to start process: " + ex.Message);
			return "";
		}
	}

	public static string GetSystemInfName(Action<string> logFn, bool refresh = false)
	{
		// Extracts the published INF name, e.g. "oem42.inf"; returns "" when none appears in the
		// output.
		Match match = Regex.Match(GetPnPDevice(logFn, refresh), @"oem\d+\.inf");

		if (match.Success)
		{
			return match.Value;
		}

		return "";
	}

	public static string GetSystemInfVersion(Action<string> logFn, bool refresh = false)
	{
		// The first dotted four-part number in the output is taken as the driver version.
		Match match = Regex.Match(GetPnPDevice(logFn, refresh), @"\d+\.\d+\.\d+\.\d+");

		if (match.Success)
		{
			return match.Value;
		}

		return "";
	}

	public static string GetSystemInfDate(Action<string> logFn, bool refresh = false)
	{
		// Matches the first slash-separated date; its field order depends on the system locale.
		Match match = Regex.Match(GetPnPDevice(logFn, refresh), @"\d+\/\d+\/\d+");

		if (match.Success)
		{
			return match.Value;
		}

		return "";
	}

	/// <summary>
	/// Installs the device via pnputil
	/// </summary>
	/// <param name="infPath"></param>
	/// <returns></returns>
	public static int Install(string infPath, Action<string> logFn)
	{
		logFn("[Devcon - Install] called");

		string fullInfPath;

		// validate full path
		try
		{
			fullInfPath = Path.GetFullPath(infPath);

			// check for path being too long
			if (fullInfPath.Length >= 260)
			{
				return 2;
			}

			// check that the file exists and can be accessed
			File.GetAttributes(fullInfPath);

		}
		catch (Exception ex)
		{
			logFn("[devcon Install] path is invalid or file doesn't exist. " + ex.Message);
			return 2;
		}

		// Execute pnputil /add-driver path.inf /install
		ProcessStartInfo psi = new ProcessStartInfo(
			GetPnputilPath(),
			$"/add-driver \"{fullInfPath}\" /install")
		{
			UseShellExecute = false,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			CreateNoWindow = true
		};

		try
		{
			using (Process process = Process.Start(psi))
			{
				string output = process.StandardOutput.ReadToEnd();
				string error = process.StandardError.ReadToEnd();
				process.WaitForExit();

				if (!string.IsNullOrEmpty(error))
				{
					logFn("[Devcon Install] error with pnputil: " + error);
					return 2;
				}
				else
				{
					// The exit codes are not that useful. Use with caution
					logFn($"[devcon Install] finished, exit code is {process.ExitCode}. Output: {output}.");

					//sometimes, DIIF_FORCE_INF (259) is returned, which evals to success
					if (process.ExitCode == 0 || process.ExitCode == 259)
					{
						return 0;
					}
					else
					{
						if (process.ExitCode == 3010)
						{
							return 1;
						}

						return 2;
					}
				}
			}
		}
		catch (Exception ex)
		{
			logFn("[Devcon Install] exception: " + ex.Message);
			return 2;
		}
	}

	/// <summary>
	/// Uninstalls (removes) the device via pnputil /delete-driver.
	/// </summary>
	/// <param name="systemInf">System inf name, as seen in pnputil /enum-devices </param>
	/// <param name="uninstall">If true, uninstalls the driver from all devices</param>
	/// <returns>Exit code</returns>
	public static int Uninstall(string systemInf, bool uninstall, Action<string> logFn)
	{
		// An empty name is rejected; a null one passes through and produces an empty quoted
		// argument.
		if (systemInf == "")
		{
			return 2;
		}

		// a quote would break out of the quoted argument
		if (systemInf != null && systemInf.IndexOf('"') >= 0)
		{
			return 2;
		}

		string executable = GetPnputilPath();
		string flags = $"/delete-driver \"{systemInf}\"";
		if (uninstall)
		{
			flags += " /uninstall";
		}

		ProcessStartInfo psi = new ProcessStartInfo(executable, flags)
		{
			UseShellExecute = false,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			CreateNoWindow = true
		};

		try
		{
			using (Process process = Process.Start(psi))
			{
				string output = process.StandardOutput.ReadToEnd();
				string error = process.StandardError.ReadToEnd();
				process.WaitForExit();

				// The exit codes are not that useful. Use sparingly
				logFn("[Devcon Uninstall] pnputil delete driver output: " + output);
				
				if (!string.IsNullOrEmpty(error))
				{
					logFn("[Devcon Uninstall] pnputil error: " + error);
					return 2;
				}
				else
				{
					if (process.ExitCode == 0 || process.ExitCode == 259)
					{
						return 0;
					}
					else
					{
						if (process.ExitCode == 3010)
						{
							return 1;
						}

						return 2;
					}
				}
			}
		}
		catch (Exception ex)
		{
			logFn("[Devcon Uninstall] Failed to start process: " + ex.Message);
			return 2;
		}
	}

	/// <summary>
	/// Removes all instances of the simple driver from the system without uninstalling
	/// </summary>
	/// <returns>Error code on failure, 0 if not found or success</returns>
	public static int RemoveAllDrivers(Action<string> logFn)
	{
		string executable = GetPnputilPath();
		int returnVal = 0;

		ProcessStartInfo psi = new ProcessStartInfo(executable, "/enum-drivers")
		{
			UseShellExecute = false,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			CreateNoWindow = true
		};

		try
		{
			using (Process process = Process.Start(psi))
			{
				string output = process.StandardOutput.ReadToEnd();
				string error = process.StandardError.ReadToEnd();
				process.WaitForExit();

				// parse (Published Name, Original Name) out of the pnputil output lines
				string[] lines = output.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

				string publishedName = "";
				bool found = false;

				foreach (string l in lines)
				{
					if (l.StartsWith("Published Name:", StringComparison.OrdinalIgnoreCase))
					{
						// Published Name comes before Original Name in each pnputil block, so
						// publishedName belongs to the current entry when the match is made.
						publishedName = l.Split(':')[1].Trim();
					}

					if (l.StartsWith("Original Name:", StringComparison.OrdinalIgnoreCase))
					{
						string currentOriginalName = l.Split(':')[1].Trim();

						if (currentOriginalName.Equals(originalName, StringComparison.OrdinalIgnoreCase))
						{
							found = true;

							logFn("[Devcon RemoveAllDrivers] Found driver " + publishedName + ", removing...");

							// Each matching package is deleted with /uninstall; one failure sets
							// the result to 2 but the loop continues over the rest.
							if (Uninstall(publishedName, true, logFn) != 0)
							{
								returnVal = 2;
							}
						}
					}
				}

				if (!found)
				{
					logFn("[Devcon RemoveAllDrivers] Driver " + originalName + " not found.");
				}

			}
		}
		catch (Exception ex)
		{
			logFn("[Devcon RemoveAllDrivers] Failed to start process: " + ex.Message);
			return 2;
		}

		return returnVal;
	}

	/// <summary>
	/// Tells the system to look for devices.
	/// </summary>
	/// <param name="logFn">Log function.</param>
	/// <returns>0 on success, error code otherwise.</returns>
	public static int Rescan(Action<string> logFn)
	{
		ProcessStartInfo psi = new ProcessStartInfo(GetPnputilPath(), "/scan-devices")
		{
			UseShellExecute = false,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			CreateNoWindow = true
		};

		try
		{
			using (Process process = Process.Start(psi))
			{
				string output = process.StandardOutput.ReadToEnd();
				string error = process.StandardError.ReadToEnd();
				process.WaitForExit();

				// The exit codes are not that useful. Use sparingly
				if (!string.IsNullOrEmpty(error))
				{
					logFn("[Devcon Rescan] pnputil error: " + error);
					return 2;
				}
				else
				{
					if (process.ExitCode == 0 || process.ExitCode == 259)
					{
						return 0;
					}
					else
					{
						if (process.ExitCode == 3010)
						{
							return 1;
						}

						return 2;
					}
				}
			}
		}
		catch (Exception ex)
		{
			logFn("Failed to start process: " + ex.Message);
			return 2;
		}
	}

	/// <summary>
	/// Gets the status of the device. 
	/// </summary>
	/// <returns>
	/// 0 (DRIVER_STATUS_RUNNING) if the device is started/running
	/// 1 (DRIVER_STATUS_DISABLED) if the device is disabled
	/// 2 (DRIVER_STATUS_REMOVED)) if the device is disconnected
	/// 4 if the device has a problem, -1 if the status is unknown
	/// </returns>
	public static int GetStatus(Action<string> logFn, bool refresh = false)
	{
		string status = GetPnPDevice(logFn, refresh);
		string[] statusLines = status.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

		foreach (string l in statusLines)
		{
			// Only the first Status line is used; the comparison is case-sensitive and
			// locale-dependent.
			if (l.StartsWith("Status:"))
			{
				string actualStatus = l.Split(':')[1].Trim();
				if (actualStatus == "Started")
				{
					return 0;
				}
				if (actualStatus == "Disabled")
				{
					return 1;
				}
				if (actualStatus == "Disconnected")
				{
					return 2;
				}
				if (actualStatus == "Problem")
				{
					return 4;
				}

				// An unrecognised status text returns -1.
				return -1;
			}
		}

		// No status line, as when the device is not present or pnputil failed: unknown
		return -1;
	}

	/// <summary>
	/// Gets the full path for the pnputil executable on the system
	/// </summary>
	private static string GetPnputilPath()
	{
		return Path.Combine(Environment.SystemDirectory, "pnputil.exe");
	}

	private static int ControlCallback(IntPtr Devs, SP_DEVINFO_DATA DevInfo, uint Index, ref GenericContext Context)
	{
		SP_PROPCHANGE_PARAMS propChange = new SP_PROPCHANGE_PARAMS();
		SP_REMOVEDEVICE_PARAMS removeDevice = new SP_REMOVEDEVICE_PARAMS();
		SP_DEVINSTALL_PARAMS devInstall = new SP_DEVINSTALL_PARAMS();

		// 1 = DICS_ENABLE, 18 = DIF_PROPERTYCHANGE
		if (Context.control == 1)
		{
			//First enable for configuration
			propChange.ClassInstallHeader.cbSize = Marshal.SizeOf(typeof(SP_CLASSINSTALL_HEADER));
			propChange.ClassInstallHeader.InstallFunction = 18u;
			propChange.StateChange = Context.control;
			propChange.Scope = 1;
			propChange.HwProfile = 0;
			int sizePropChange = Marshal.SizeOf<SP_PROPCHANGE_PARAMS>(propChange);
			
			if (SetupApi.SetupDiSetClassInstallParams(Devs, ref DevInfo, ref propChange.ClassInstallHeader, sizePropChange))
			{
				SetupApi.SetupDiCallClassInstaller(18u, Devs, ref DevInfo);
			}

			//Then enable for execution
			propChange.ClassInstallHeader.cbSize = Marshal.SizeOf(typeof(SP_CLASSINSTALL_HEADER));
			propChange.ClassInstallHeader.InstallFunction = 18u;
			propChange.StateChange = Context.control;
			propChange.Scope = 2;
			propChange.HwProfile = 0;
		}
		else if (Context.control == 0)
		{
			// 5 = DIF_REMOVE, from every hardware profile (1 = DI_REMOVEDEVICE_GLOBAL)
			removeDevice.ClassInstallHeader.cbSize = Marshal.SizeOf(typeof(SP_CLASSINSTALL_HEADER));
			removeDevice.ClassInstallHeader.InstallFunction = 5u;
			removeDevice.Scope = 1;
			removeDevice.HwProfile = 0;
		}
		else
		{
			propChange.ClassInstallHeader.cbSize = Marshal.SizeOf(typeof(SP_CLASSINSTALL_HEADER));
			propChange.ClassInstallHeader.InstallFunction = 18u;
			propChange.StateChange = Context.control;
			propChange.Scope = 2;
			propChange.HwProfile = 0;
		}

		// Both the set and the call must succeed; a failure only records "Fail" and still returns
		// 0, so enumeration continues.
		bool paramsSet = Context.control == 0
			? SetupApi.SetupDiSetClassInstallParams(Devs, ref DevInfo, ref removeDevice.ClassInstallHeader, Marshal.SizeOf<SP_REMOVEDEVICE_PARAMS>(removeDevice))
			: SetupApi.SetupDiSetClassInstallParams(Devs, ref DevInfo, ref propChange.ClassInstallHeader, Marshal.SizeOf<SP_PROPCHANGE_PARAMS>(propChange));
		if (!paramsSet || !SetupApi.SetupDiCallClassInstaller(Context.control == 0 ? 5u : 18u, Devs, ref DevInfo))
		{
			Context.strFail = "Fail".ToCharArray();
		}
		else
		{
			devInstall.cbSize = Marshal.SizeOf<SP_DEVINSTALL_PARAMS>(devInstall);
			// 0x180 = DI_NEEDRESTART | DI_NEEDREBOOT
			if (SetupApi.SetupDiGetDeviceInstallParams(Devs, ref DevInfo, ref devInstall)
				&& (devInstall.Flags & 0x180) > 0)
			{
				Context.strReboot = "Reboot".ToCharArray();
				Context.reboot = true;
			}
			else
			{
				Context.strSuccess = "Success".ToCharArray();
			}

			Context.count += 1;
		}
		return 0;
	}

	private static string deviceId = "ROOT\\RalbeVex";

	private static string instanceId = deviceId + "\\0000";

	private static string originalName = "ralbevex.inf";

	private static string cachedPnPDevice = null;
}
