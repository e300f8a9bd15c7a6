using System;

/// <summary>
/// Calls one job of the drivers part and prints what it returned:
/// DriversExample job [argument] [uninstall | force | visible]
/// </summary>
internal static class Program
{
	private static int Main(string[] args)
	{
		string job = args.Length > 0 ? args[0] : "";
		string argument = args.Length > 1 ? args[1] : "";
		bool flag = args.Length > 2 || argument == "force";
		Action<string> log = Console.WriteLine;
		object result = "done";

		switch (job)
		{
			case "Install": result = Devcon.Install(argument, log); break;
			case "Uninstall": result = Devcon.Uninstall(argument, flag, log); break;
			case "RemoveAllDrivers": result = Devcon.RemoveAllDrivers(log); break;
			case "Rescan": result = Devcon.Rescan(log); break;
			case "GetStatus": result = Devcon.GetStatus(log); break;
			case "GetSystemInfName": result = Devcon.GetSystemInfName(log); break;
			case "GetSystemInfVersion": result = Devcon.GetSystemInfVersion(log); break;
			case "GetSystemInfDate": result = Devcon.GetSystemInfDate(log); break;
			case "Enable": result = Devcon.Enable(); break;
			case "Disable": result = Devcon.Disable(); break;
			case "Restart": result = Devcon.Restart(); break;
			case "Remove": result = Devcon.Remove(); break;
			case "Update": result = Devcon.Update(argument, log); break;
			case "UpdateNI": result = Devcon.UpdateNI(argument, log); break;
			case "EnableAudioDevices": DriversGenericMethods.EnableAudioDevices(log); break;
			case "DisableAudioDevices": DriversGenericMethods.DisableAudioDevices(log, flag); break;
			case "AreAudioDevicesEnabled": result = DriversGenericMethods.AreAudioDevicesEnabled(log); break;
			case "SetEndpointVisibility": result = AudioPolicyConfig.Client.SetEndpointVisibility(argument, flag); break;
			case "GetRegsvr32Path": result = DriversGenericMethods.GetRegsvr32Path(); break;
			default:
				Console.WriteLine("Jobs: Install inf | Uninstall oemN.inf [uninstall] | RemoveAllDrivers | Rescan | GetStatus | GetSystemInfName | GetSystemInfVersion | GetSystemInfDate | Enable | Disable | Restart | Remove | Update inf | UpdateNI inf | EnableAudioDevices | DisableAudioDevices [force] | AreAudioDevicesEnabled | SetEndpointVisibility id [visible] | GetRegsvr32Path");
				return 1;
		}

		Console.WriteLine($"{job} returned: {result}");
		return 0;
	}
}
