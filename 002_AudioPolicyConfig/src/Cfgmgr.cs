using System;
using System.Runtime.InteropServices;

/// <summary>
/// The config management class, allows interacting with PnP devices
/// </summary>
internal class Cfgmgr
{

	/// <summary>
	/// CM_Get_Device_ID_Ex's dev id max len
	/// </summary>
	public const int MAX_DEVICE_ID_LEN = 200;

	/// <summary>
	/// CR_ codes are the return values of the Cfgmgr calls; CR_SUCCESS is the only value
	/// EnumerateDevices treats as success, and any other code just blanks the instance buffer.
	/// </summary>
	public const int CR_SUCCESS = 0x00000000;   /* No current CR results */
	public const int CR_DEFAULT = 0x00000001;  /* Catch all for errors */
	public const int CR_OUT_OF_MEMORY = 0x00000002;  /* Ran out of memory */
	public const int CR_INVALID_POINTER = 0x00000003;  /* Invalid pointer */
	public const int CR_INVALID_FLAG = 0x00000004;   /* Invalid flag */
	public const int CR_INVALID_DEVNODE = 0x00000005;   /* Invalid DEVNODE */
	/// <summary>
	/// The DEVINST names are aliases of the DEVNODE values, so comparing against either name gives
	/// the same result.
	/// </summary>
	public const int CR_INVALID_DEVINST = CR_INVALID_DEVNODE;
	public const int CR_INVALID_RES_DES = 0x00000006;   /* Invalid res des handle */
	public const int CR_INVALID_LOG_CONF = 0x00000007;   /* Invalid log conf handle */
	public const int CR_INVALID_ARBITRATOR = 0x00000008;   /* Invalid arbitrator handle */
	public const int CR_INVALID_NODELIST = 0x00000009;   /* Invalid nodelist handle */
	public const int CR_DEVNODE_HAS_REQS = 0x0000000A;   /* DEVNODE has some requirements */
	public const int CR_DEVINST_HAS_REQS = CR_DEVNODE_HAS_REQS;
	public const int CR_INVALID_RESOURCEID = 0x0000000B;   /* Invalid resource ID */
	public const int CR_DLVXD_NOT_FOUND = 0x0000000C;   /* VxD for device not found */
	public const int CR_NO_SUCH_DEVNODE = 0x0000000D;   /* DEVNODE does not exist */
	public const int CR_NO_SUCH_DEVINST = CR_NO_SUCH_DEVNODE;
	public const int CR_NO_MORE_LOG_CONF = 0x0000000E;   /* no more log conf */
	public const int CR_NO_MORE_RES_DES = 0x0000000F;   /* no more res des */
	public const int CR_ALREADY_SUCH_DEVNODE = 0x00000010;   /* DEVNODE already exists */
	public const int CR_ALREADY_SUCH_DEVINST = CR_ALREADY_SUCH_DEVNODE;
	public const int CR_INVALID_RANGE_LIST = 0x00000011;   /* invalid range list */
	public const int CR_INVALID_RANGE = 0x00000012;   /* invalid range */
	public const int CR_FAILURE = 0x00000013;   /* failure */
	public const int CR_NO_SUCH_LOGICAL_DEV = 0x00000014;   /* no such logical device */
	public const int CR_CREATE_BLOCKED = 0x00000015;   /* create blocked */
	public const int CR_NOT_SYSTEM_VM = 0x00000016;   /* not system vm */
	public const int CR_REMOVE_VETOED = 0x00000017;   /* removal vetoed */
	public const int CR_APM_VETOED = 0x00000018;   /* APM vetoed removal */
	public const int CR_INVALID_LOAD_TYPE = 0x00000019;   /* Invalid load type */
	public const int CR_BUFFER_SMALL = 0x0000001A;   /* Buffer too small */
	public const int CR_NO_ARBITRATOR = 0x0000001B;   /* No arbitrator for device */
	public const int CR_NO_REGISTRY_HANDLE = 0x0000001C;   /* No registry handle */
	public const int CR_REGISTRY_ERROR = 0x0000001D;   /* Registry read/write error */
	public const int CR_INVALID_DEVICE_ID = 0x0000001E;   /* Invalid DEVNODE name */
	public const int CR_INVALID_DATA = 0x0000001F;   /* Invalid data */
	public const int CR_INVALID_API = 0x00000020;   /* API is invalid */
	public const int CR_DEVLOADER_NOT_READY = 0x00000021;   /* DevLoader not ready */
	public const int CR_NEED_RESTART = 0x00000022;   // DEVNODE must be restarted
	public const int CR_NO_MORE_HW_PROFILES = 0x00000023;   // no more HW profiles
	public const int CR_DEVICE_NOT_THERE = 0x00000024;   // DEVNODE doesn't exist
	public const int CR_NO_SUCH_VALUE = 0x00000025;   // Registry Key Doesn't Exist.
	public const int CR_WRONG_TYPE = 0x00000026;   // Registry Key Wrong Type
	public const int CR_INVALID_PRIORITY = 0x00000027;   // Invalid priority
	public const int CR_NOT_DISABLEABLE = 0x00000028;   // Requested DEVNODE not disableable
	public const int CR_FREE_RESOURCES = 0x00000029;   // Free Res Des and retry
	public const int CR_QUERY_VETOED = 0x0000002A;   // Queried for removal, but failed
	public const int CR_CANT_SHARE_IRQ = 0x0000002B;   // IRQ is not shareable
	public const int CR_NO_DEPENDENT = 0x0000002C;   // Dependent device no present
	public const int CR_SAME_RESOURCES = 0x0000002D;   // New CsConfig identical to current
	public const int CR_NO_SUCH_REGISTRY_KEY = 0x0000002E;   // Registry Key does not exist.
	public const int CR_INVALID_MACHINENAME = 0x0000002F;   // string name has invalid symbols
	public const int CR_REMOTE_COMM_FAILURE = 0x00000030;   // an error occurred while communicating with the RemoteRegistry Service
	public const int CR_MACHINE_UNAVAILABLE = 0x00000031;   // The machine selected was not available for remote connection.
	public const int CR_NO_CM_SERVICES = 0x00000032;   // There were no services available to satisfy the request
	public const int CR_ACCESS_DENIED = 0x00000033;   // Access is denied due to inadequate rights
	public const int CR_CALL_NOT_IMPLEMENTED = 0x00000034;   // ERROR_CALL_NOT_IMPLEMENTED returned by Windows
	public const int CR_INVALID_PROPERTY = 0x00000035;   // PNP_PropertyBlock need to be a multiple of 4 bytes
	public const int CR_DEVICE_INTERFACE_ACTIVE = 0x00000036;   // Interface enabled
	public const int CR_NO_SUCH_DEVICE_INTERFACE = 0x00000037;   // Interface does not exist
	public const int CR_INVALID_REFERENCE_STRING = 0x00000038;   // reference string doesn't conform to guidelines (see code)
	public const int CR_INVALID_CONFLICT_LIST = 0x00000039;   // Something wrong with that conflict list.
	public const int CR_INVALID_INDEX = 0x0000003A;   // Something wrong with that index.
	public const int CR_INVALID_STRUCTURE_SIZE = 0x0000003B;   // Something wrong with the size param (usually a struct).
	/// <summary>
	/// NUM_CR_RESULTS is one past the last code, so it counts the codes rather than naming a
	/// result; new codes go before it and it moves up with them.
	/// </summary>
	public const int NUM_CR_RESULTS = 0x0000003C;   // ADD ANY CR_ERRORS *BEFORE* THIS ENTRY.


	/// <summary>
	/// Gets the Id of a device from its handle
	/// </summary>
	/// <param name="dnDevInst">Handle to the device</param>
	/// <param name="Buffer">Output buffer where the id is returned</param>
	/// <param name="BufferLen">Buffer size in bytes</param>
	/// <param name="ulFlags">Currently unused, always set to 0</param>
	/// <param name="hMachine">Handle to the machine (NULL for local PC)</param>
	/// <returns>0 on success</returns>
	[DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode)]
	public static extern int CM_Get_Device_ID_Ex(int dnDevInst, char[] Buffer, uint BufferLen, uint ulFlags, IntPtr hMachine);
}
