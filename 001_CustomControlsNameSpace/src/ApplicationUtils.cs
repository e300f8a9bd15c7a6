/*
 * Holds shared application constants and static layout settings, and checks whether more than one
 * process with a given name is running for the current user. The two checks walk every process on
 * the machine and resolve each one's session to a user name through the Windows session API in
 * Wtsapi32. They strip any domain prefix and count matches against Environment.UserName. A count
 * above one means more than one match exists. The font and button fields are static, not const, so
 * a change made at run time affects every later reader, such as the message box layout.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;

namespace CustomControlsNameSpace
{
    public static class ApplicationUtils
    {
        public const string ApplicationSupportURL =                 "https://support.welvitec.com";

        public const string ApplicationVideoDriverName =            "MAX Virtual Video Device";

        public const string ApplicationManufacturer =               "Welvitec Systems";
        public const string ApplicationName =                       "MAX";
        public const string ApplicationDriversName =                "MAX Drivers";

        public const string ApplicationInstallerName =              "MAX_Installer.exe";
        public const string ApplicationInstallerFilesName =         "MAX_Installer_Files.exe";
        public const string ApplicationDriversInstallerName =       "MAXWinDrivers_Installer.exe";

        public const string ApplicationVersionNumber =              "1.3.1";
        public const string ApplicationDriversVersionNumber =       "1.3.1";

        /// <summary>
        /// Both hold the same relative folder; only the leading backslash differs, so pick the one
        /// that fits how the base path ends.
        /// </summary>
        public const string ApplicationSubfolderDataPath =          "\\Welvitec Systems\\MAX";
        public const string ApplicationSubfolderDataPathWOSlash =   "Welvitec Systems\\MAX";

        /// <summary>
        /// Registry paths relative to a hive; the uninstall path ends in a backslash so a subkey
        /// name can be appended straight onto it.
        /// </summary>
        public const string ApplicationInstallRegKey =      @"SOFTWARE\Welvitec Systems\MAX";
        public const string LaunchAtStartupRegKey =         @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
        public const string GeneralUninstallRegKey =        @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";

        public const string AppCompatFlagsLayersRegKey =    @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers";


        #region Running Instance



        /// <summary>
        /// The numbers are passed unchanged to the native call, so they must stay equal to the
        /// Windows enumeration members of the same names.
        /// </summary>
        enum WtsInfoClass
        {
            WTSUserName = 5,
            WTSDomainName = 7,
        }

        [DllImport("Wtsapi32.dll")]
        private static extern bool WTSQuerySessionInformation(
            IntPtr hServer, int sessionId, WtsInfoClass wtsInfoClass, out IntPtr ppBuffer, out int pBytesReturned);
        [DllImport("Wtsapi32.dll")]
        private static extern void WTSFreeMemory(IntPtr pointer);

        private static string GetUsername(int sessionId, bool prependDomain = true)
        {
            IntPtr buffer;
            int strLen;
            string username = "SYSTEM";
            // IntPtr.Zero as the server handle queries the local machine.
            if (WTSQuerySessionInformation(IntPtr.Zero, sessionId, WtsInfoClass.WTSUserName, out buffer, out strLen) && strLen > 1)
            {
                // The import declares no CharSet, so the ANSI form is used and the buffer is read
                // as ANSI text.
                username = Marshal.PtrToStringAnsi(buffer);
                WTSFreeMemory(buffer);
                if (prependDomain)
                {
                    // Reuses buffer and strLen; if the domain query fails the bare user name is
                    // kept.
                    if (WTSQuerySessionInformation(IntPtr.Zero, sessionId, WtsInfoClass.WTSDomainName, out buffer, out strLen) && strLen > 1)
                    {
                        username = Marshal.PtrToStringAnsi(buffer) + "\\" + username;
                        WTSFreeMemory(buffer);
                    }
                }
            }
            else if (buffer != IntPtr.Zero)
            {
                // An empty name still comes in a buffer that must be freed.
                WTSFreeMemory(buffer);
            }
            return username;
        }

        /// <summary>
        /// Does another process with CurrentProcess' name container other then CurrentProcess exist?
        /// </summary>
        /// <returns>True, if a duplicate (= another process with the same name except CurrentProcess exists)</returns>
        public static Boolean CheckAppRunning(String appName)
        {
            // Counts processes named appName that belong to the current user, the caller included,
            // so a result of true means at least one other instance. appName must match
            // Process.ProcessName, which has no .exe extension.
            System.Diagnostics.Process[] runningProcesses = System.Diagnostics.Process.GetProcesses();
            Int32 duplicateCounter = 0;

            foreach (System.Diagnostics.Process process in runningProcesses)
            {
                String processUsername = GetUsername(process.SessionId);
                // Keeps only the part after the first backslash, so "PC\alice" becomes "alice";
                // "SYSTEM" has no backslash and never equals a normal user name.
                if (processUsername.Contains("\\"))
                    processUsername = processUsername.Split('\\')[1];

                // Both comparisons are ordinal and case-sensitive.
                if (process.ProcessName.Equals(appName) && processUsername == Environment.UserName)
                {
                    ++duplicateCounter;
                }
            }

           // The threshold is more than one because the calling process matches too.
           if (duplicateCounter > 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Like CheckAppRunning, but also matches appName with " Installer" removed. For example,
        /// "App Installer" matches processes named "App Installer" and "App", and one of each for
        /// the current user gives 2, so it returns true. Without " Installer" in appName both tests
        /// are the same.
        /// </summary>
        public static Boolean CheckFamilyAppRunning(String appName)
        {
            System.Diagnostics.Process[] runningProcesses = System.Diagnostics.Process.GetProcesses();
            Int32 duplicateCounter = 0;

            foreach (System.Diagnostics.Process process in runningProcesses)
            {
                String processUsername = GetUsername(process.SessionId);
                if (processUsername.Contains("\\"))
                    processUsername = processUsername.Split('\\')[1];

                if (process.ProcessName.Equals(appName) ||
                    process.ProcessName.Equals(appName.Replace(" Installer", "")))
                {
                    if (processUsername == Environment.UserName)
                    {
                        ++duplicateCounter;
                    }
                }
            }

            if (duplicateCounter > 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion


        #region Font Values

        /// <summary>
        /// File names of the bundled fonts; the family names below pair with them.
        /// </summary>
        public static String FontFileNameRegular = "Roboto-Regular.ttf";
        public static String FontFileNameLight = "Roboto-Light.ttf";
        public static String FontFileNameBold = "Roboto-Bold.ttf";

        public static String MontserratFontFileNameLight = "Montserrat-Light.ttf";
        public static String MontserratFontFileNameExtraBold = "Montserrat-ExtraBold.ttf";

        public static String InterFontFileNameRegular = "Inter-Regular.ttf";
        public static String OpenSansFileNameBold = "OpenSans-Bold.ttf";

        public static String FontNameRegular = "Roboto Regular";
        public static String FontNameLight = "Roboto Light";
        public static String FontNameBold = "Roboto Bold";

        public static String MontserratFontNameLight = "Montserrat Light";
        public static String MonsterratFontNameExtraBold = "Montserrat ExtraBold";

        public static String InterFontNameRegular = "Inter";

        public static String OpenSansFontNameBold = "Open Sans";

        #endregion


        #region App Values

        /// <summary>
        /// Button metrics in pixels used by CustomMessageBox.Show: each button's height, its
        /// minimum width, the padding added on each side of its caption, and the gap between
        /// buttons and to the dialog edges.
        /// </summary>
        public static Int32 ButtonHeight = 50;
        public static Int32 ButtonWidthMin = 100;
        public static Int32 ButtonPaddingInternal = 20;
        public static Int32 ButtonPaddingExternal = 20;
        #endregion

        /// <summary>
        /// The shared string tables, read once for the culture current when first used.
        /// </summary>
        public static Localization localization = new Localization();
    }
}
