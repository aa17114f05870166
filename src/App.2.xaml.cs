using System;
using System.Collections.Generic;
using System.Windows;
using System.IO;
using System.Reflection;
using System.Threading;

using System.Windows.Media;
using MicroStar.OverClock.ActiveX;

using System.Management;

using System.Runtime.InteropServices;
using System.Security.Principal;

namespace X_Boost
{
    /// <summary>
    /// App.xaml 的互動邏輯
    /// </summary>
    public partial class App : Application
    {
        public enum ErrorCode : uint
        {
            //! Do not modify original define value.
            PELRAVEL_ERR_NOTHING = 0,
            /// <summary>
            /// The members below take implicit values 1 to 10 in declaration order. Inserting or
            /// reordering one shifts every later value; for example, PELRAVEL_ERR_API_NOT_FIND is 7.
            /// </summary>
            PELRAVEL_ERR_LANG_NOT_FIND,
            PELRAVEL_ERR_RESOURCE_NOT_FIND,
            PELRAVEL_ERR_SCREEN_RESOLUTION_NOT_SUPPORT,
            PELRAVEL_ERR_OS_NOT_SUPPORT,
            PELRAVEL_ERR_API_NOT_SUPPORT,
            PELRAVEL_ERR_API_NOT_COMPATIBLE,
            PELRAVEL_ERR_API_NOT_FIND,
            PELRAVEL_ERR_PLATFORM_NOT_SUPPORT,
            PELRAVEL_ERR_UNKNOWN_OS,
            PELRAVEL_ERR_NO_CONNECTIONS_AVAILABLE
        }

        /// <summary>
        /// Posting to this handle sends the message to every top-level window, not to one known
        /// window.
        /// </summary>
        public const int HWND_BROADCAST = 0xffff;

        public static string sStyleKind = "Gaming";

        public static ErrorCode iStartupError = ErrorCode.PELRAVEL_ERR_NOTHING;
        public static bool bMiniMode = false;

        private static string sManufacturer = "";
        private static string sMBModel = "";
        private static string sSystemModel = "";
        private static List<string> SupportModels = new List<string>();
        private static List<string> SupportSystemModels = new List<string>();

        /// <summary>
        /// Read once when the type loads. Later resolution changes are not reflected here.
        /// </summary>
        public static int iPrimaryScreenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
        public static int iPrimaryScreenWorkingAreaHeight = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height;

        public static double dDPI = 1;
        public static double dScaling = 1;

        public static readonly Size MainWindowViewSize = new Size(1700, 1300);
        public static readonly Size InfoWindowViewSize = new Size(900, 380);
        public static readonly Size SettingWindowViewSize = new Size(900, 380);
        public static readonly Size VRAlertWindowViewSize = new Size(1000, 650);
        public static readonly Size CloseAPPWindowViewSize = new Size(700, 850);

        public static readonly string sAppStartupPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        public static readonly string sSystemTempPath = Path.GetTempPath();

        /// <summary>
        /// Requires the entry assembly to carry AssemblyTitleAttribute. Without it, indexing [0]
        /// fails during type initialization. The title also names the single-instance mutex.
        /// </summary>
        public static readonly string sAppTitleName = ((AssemblyTitleAttribute)Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), true)[0]).Title;
        public static readonly string sAppVersion = Assembly.GetEntryAssembly().GetName().Version.Major + "." +
                                            Assembly.GetEntryAssembly().GetName().Version.Minor + "." +
                                            Assembly.GetEntryAssembly().GetName().Version.Build + "." +
                                            Assembly.GetEntryAssembly().GetName().Version.Revision.ToString().PadLeft(2, '0');

        /// <summary>
        /// The range check in Application_Startup relies on this numeric order. Only WIN_7 (9)
        /// through WIN_10_64 (16) pass.
        /// </summary>
        public enum OperatingSystemCode
        {
            UNKNOWN = -1,
            WIN_2000 = 4,
            WIN_XP = 5,
            WIN_XP_64 = 6,
            WIN_VISTA = 7,
            WIN_VISTA_64 = 8,
            WIN_7 = 9,
            WIN_7_64 = 10,
            WIN_8 = 11,
            WIN_8_64 = 12,
            WIN_81 = 13,
            WIN_81_64 = 14,
            WIN_10 = 15,
            WIN_10_64 = 16,
        }

        /// <summary>
        /// 0 is not a member. If GetOSVerison matches no branch, for example a server product type,
        /// the value stays 0 and is rejected as below WIN_7.
        /// </summary>
        private static OperatingSystemCode iOsVersion = 0;
        private static string sOsVersion = "";
        public static bool IsX64 = false;

        [DllImport("kernel32")]
        private static extern ushort GetSystemDefaultLangID();
        private static ushort usSystemDefaultLangID = GetSystemDefaultLangID();

        /// <summary>
        /// With the default Ansi marshalling, szCSDVersion takes 128 bytes. Marshal.SizeOf gives
        /// 5*4 + 128 + 3*2 + 1 + 1 = 156.
        /// </summary>
        private struct OSVERSIONINFOEX
        {
            public int dwOSVersionInfoSize;
            public int dwMajorVersion;
            public int dwMinorVersion;
            public int dwBuildNumber;
            public int dwPlatformId;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szCSDVersion;

            public short wServicePackMajor;
            public short wServicePackMinor;
            public short wSuiteMask;
            public byte wProductType;
            public byte wReserved;
        }

        private enum OperatingSystemProductType : byte
        {
            VER_NT_WORKSTATION = 1,
            VER_NT_DOMAIN_CONTROLLER = 2,
            VER_NT_SERVER = 3,
        }

        [DllImport("kernel32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetVersionEx(ref OSVERSIONINFOEX osVersionInfo);

        /// <summary>
        /// Kept in a field so the named mutex stays referenced, and so held, for the whole process
        /// lifetime.
        /// </summary>
        Mutex _mutex;

        [DllImport("user32")]
        public static extern int RegisterWindowMessage(string message);

        [DllImport("user32")]
        public static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);

        /// <summary>
        /// RegisterWindowMessage returns the same ID in every process for the same string, so both
        /// instances agree on the value without sharing code.
        /// </summary>
        public readonly static int WM_SHOWAPP = RegisterWindowMessage("WM_SHOWAPP_X_BOOST");

        /// <summary>
        /// Single-instance check keyed on the assembly title. If a mutex of that name already
        /// exists, this process broadcasts WM_SHOWAPP and exits at once. Otherwise it creates and
        /// owns the mutex. Changing the title changes the key, so old and new builds would no
        /// longer see each other.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            try
            {
                _mutex = Mutex.OpenExisting(sAppTitleName);
                PostMessage((IntPtr)HWND_BROADCAST, WM_SHOWAPP, IntPtr.Zero, IntPtr.Zero);
                Environment.Exit(0);
            }
            catch (WaitHandleCannotBeOpenedException ex)
            {
                _mutex = new Mutex(true, sAppTitleName);
            }

            System.Windows.ResourceDictionary resourceDictLanguage = new System.Windows.ResourceDictionary();

            // The dictionary name is the decimal system LANGID, e.g. 1033.xaml. A loose file
            // beside the executable is tried first, then a relative URI. Setting Source loads
            // immediately and throws if the resource is missing, which triggers the 1033 fallback.
            if (File.Exists(String.Format(@"{0}\Resources\Langs\{1}.xaml", sAppStartupPath, usSystemDefaultLangID)))
            {
                resourceDictLanguage.Source = new Uri(String.Format(@"{0}\Resources\Langs\{1}.xaml", sAppStartupPath, usSystemDefaultLangID), UriKind.RelativeOrAbsolute);
            }
            else
            {
                try
                {
                    resourceDictLanguage.Source = new Uri(String.Format(@"Resources/Langs/{0}.xaml", usSystemDefaultLangID), UriKind.RelativeOrAbsolute);
                }
                catch (Exception ex)
                {
                    if (File.Exists(String.Format(@"{0}\Resources\Langs\1033.xaml", sAppStartupPath)))
                    {
                        resourceDictLanguage.Source = new Uri(String.Format(@"{0}\Resources\Langs\1033.xaml", sAppStartupPath), UriKind.RelativeOrAbsolute);
                    }
                    else
                    {
                        try
                        {
                            resourceDictLanguage.Source = new Uri(@"Resources/Langs/1033.xaml", UriKind.RelativeOrAbsolute);
                        }
                        catch (Exception ex2)
                        {
                            // No language dictionary could be loaded, so every later step,
                            // including mini-mode parsing and the library check, is skipped.
                            iStartupError = ErrorCode.PELRAVEL_ERR_LANG_NOT_FIND;
                            return;
                        }
                    }
                }
            }

            // Merge order matters. For duplicate keys, later merged dictionaries win, so the
            // custom dictionary, added last, overrides the language and image dictionaries.
            if (resourceDictLanguage.Source != null)
            {
                Resources.MergedDictionaries.Add(resourceDictLanguage);
            }

            System.Windows.ResourceDictionary resourceDictResource = new System.Windows.ResourceDictionary();

            try
            {
                // Widths up to 1920 use the 1080p image set. Anything wider uses 2160p.
                if (iPrimaryScreenWidth <= 1920)
                {
                    resourceDictResource.Source = new Uri(@"Resources/Img/1080p/GamingImage.xaml", UriKind.RelativeOrAbsolute);
                }
                else
                {
                    resourceDictResource.Source = new Uri(@"Resources/Img/2160p/GamingImage.xaml", UriKind.RelativeOrAbsolute);
                }
            }
            catch (Exception ex)
            {
                iStartupError = ErrorCode.PELRAVEL_ERR_RESOURCE_NOT_FIND;
                return;
            }

            if (resourceDictResource.Source != null)
            {
                Resources.MergedDictionaries.Add(resourceDictResource);
            }

            // Unlike the language dictionary, a missing custom dictionary is tolerated silently
            // and startup continues.
            System.Windows.ResourceDictionary resourceDictCustom = new System.Windows.ResourceDictionary();

            if (File.Exists(String.Format(@"{0}\Resources\Custom\{1}.xaml", sAppStartupPath, usSystemDefaultLangID)))
            {
                resourceDictCustom.Source = new Uri(String.Format(@"{0}\Resources\Custom\{1}.xaml", sAppStartupPath, usSystemDefaultLangID), UriKind.RelativeOrAbsolute);
            }
            else
            {
                try
                {
                    resourceDictCustom.Source = new Uri(String.Format(@"Resources/Custom/{0}.xaml", usSystemDefaultLangID), UriKind.RelativeOrAbsolute);
                }
                catch (Exception ex)
                {
                    if (File.Exists(String.Format(@"{0}\Resources\Custom\1033.xaml", sAppStartupPath)))
                    {
                        resourceDictCustom.Source = new Uri(String.Format(@"{0}\Resources\Custom\1033.xaml", sAppStartupPath), UriKind.RelativeOrAbsolute);
                    }
                    else
                    {
                        try
                        {
                            resourceDictCustom.Source = new Uri(@"Resources/Custom/1033.xaml", UriKind.RelativeOrAbsolute);
                        }
                        catch (Exception ex2)
                        {
                        }
                    }
                }
            }

            if (resourceDictCustom.Source != null)
            {
                Resources.MergedDictionaries.Add(resourceDictCustom);
            }

            // An early return only ends this handler; it does not cancel StartupUri. MainWindow
            // still opens, with iStartupError holding the reason.
            if (iPrimaryScreenWidth < 768)
            {
                iStartupError = ErrorCode.PELRAVEL_ERR_SCREEN_RESOLUTION_NOT_SUPPORT;
                return;
            }

            GetOSVerison();

            if (iStartupError != ErrorCode.PELRAVEL_ERR_NOTHING)
            {
                return;
            }

            if (iOsVersion < OperatingSystemCode.WIN_7 || iOsVersion > OperatingSystemCode.WIN_10_64)
            {
                iStartupError = ErrorCode.PELRAVEL_ERR_OS_NOT_SUPPORT;
                return;
            }

            GetSMBIOSData();

            bool bSupport = false;

            bSupport = true;

            if (!bSupport)
            {
                iStartupError = ErrorCode.PELRAVEL_ERR_PLATFORM_NOT_SUPPORT;
                return;
            }

            // Matching is exact and case-sensitive, and "/mini" may appear at any position. This
            // runs only after the earlier checks pass.
            for (int i=0; i!=e.Args.Length; i++)
            {
                if (e.Args[i] == "/mini")
                {
                    bMiniMode = true;
                }
            }

            // Created only after the OS check passes. Application_Exit releases it when it is
            // non-null.
            ActiveXObj = new ActiveXObject();
            MicroStar.OverClock.ActiveX.method.XVersion.SupportType supportType = ActiveXObj.IsSupport;

            if (supportType == MicroStar.OverClock.ActiveX.method.XVersion.SupportType.NotFind)
            {
                iStartupError = ErrorCode.PELRAVEL_ERR_API_NOT_FIND;
                return;
            }

            if (supportType == MicroStar.OverClock.ActiveX.method.XVersion.SupportType.NotSupport)
            {
                iStartupError = ErrorCode.PELRAVEL_ERR_API_NOT_SUPPORT;
                return;
            }

            if (supportType == MicroStar.OverClock.ActiveX.method.XVersion.SupportType.NotCompatibility)
            {
                iStartupError = ErrorCode.PELRAVEL_ERR_API_NOT_COMPATIBLE;
                return;
            }
        }

        private void GetOSVerison()
        {
            OSVERSIONINFOEX osVersionInfo = new OSVERSIONINFOEX();

            OperatingSystem os = Environment.OSVersion;
            // GetVersionEx requires the size field to be set before the call.
            osVersionInfo.dwOSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX));

            // Only the success of this call and wProductType are used here. Major and minor
            // version come from Environment.OSVersion.
            if (!GetVersionEx(ref osVersionInfo))
            {
                iStartupError = ErrorCode.PELRAVEL_ERR_UNKNOWN_OS;
                sOsVersion = "Unknown";
                return;
            }
            else if (os.Version.Major == 5)
            {
                if (os.Version.Minor == 0)
                {
                    iOsVersion = OperatingSystemCode.WIN_2000;
                    sOsVersion = "Windows 2000";
                    return;
                }

                if (os.Version.Minor == 1)
                {
                    iOsVersion = OperatingSystemCode.WIN_XP;
                    sOsVersion = "Windows XP";
                    return;
                }

                // 5.2 counts only on a workstation. The non-workstation variants return with
                // nothing assigned.
                if (os.Version.Minor == 2 && osVersionInfo.wProductType == (byte)OperatingSystemProductType.VER_NT_WORKSTATION)
                {
                    iOsVersion = OperatingSystemCode.WIN_XP_64;
                    sOsVersion = "Windows XP 64-bit";
                    IsX64 = true;
                    return;
                }
            }
            else if (os.Version.Major == 6)
            {
                if (os.Version.Minor == 0 && osVersionInfo.wProductType == (byte)OperatingSystemProductType.VER_NT_WORKSTATION)
                {
                    if (Environment.Is64BitOperatingSystem)
                    {
                        iOsVersion = OperatingSystemCode.WIN_VISTA_64;
                        sOsVersion = "Windows Vista 64-bit";
                        IsX64 = true;
                        return;
                    }
                    else
                    {
                        iOsVersion = OperatingSystemCode.WIN_VISTA;
                        sOsVersion = "Windows Vista";
                        return;
                    }
                }

                if (os.Version.Minor == 1 && osVersionInfo.wProductType == (byte)OperatingSystemProductType.VER_NT_WORKSTATION)
                {
                    if (Environment.Is64BitOperatingSystem)
                    {
                        iOsVersion = OperatingSystemCode.WIN_7_64;
                        sOsVersion = "Windows 7 64-bit";
                        IsX64 = true;
                        return;
                    }
                    else
                    {
                        iOsVersion = OperatingSystemCode.WIN_7;
                        sOsVersion = "Windows 7";
                        return;
                    }
                }

                if (os.Version.Minor == 2 && osVersionInfo.wProductType == (byte)OperatingSystemProductType.VER_NT_WORKSTATION)
                {
                    if (Environment.Is64BitOperatingSystem)
                    {
                        iOsVersion = OperatingSystemCode.WIN_8_64;
                        sOsVersion = "Windows 8 64-bit";
                        IsX64 = true;
                        return;
                    }
                    else
                    {
                        iOsVersion = OperatingSystemCode.WIN_8;
                        sOsVersion = "Windows 8";
                        return;
                    }
                }

                if (os.Version.Minor == 3 && osVersionInfo.wProductType == (byte)OperatingSystemProductType.VER_NT_WORKSTATION)
                {
                    if (Environment.Is64BitOperatingSystem)
                    {
                        iOsVersion = OperatingSystemCode.WIN_81_64;
                        sOsVersion = "Windows 8.1 64-bit";
                        IsX64 = true;
                        return;
                    }
                    else
                    {
                        iOsVersion = OperatingSystemCode.WIN_81;
                        sOsVersion = "Windows 8.1";
                        return;
                    }
                }
            }
            else if (os.Version.Major == 10)
            {
                if (os.Version.Minor == 0 && osVersionInfo.wProductType == (byte)OperatingSystemProductType.VER_NT_WORKSTATION)
                {
                    if (Environment.Is64BitOperatingSystem)
                    {
                        iOsVersion = OperatingSystemCode.WIN_10_64;
                        sOsVersion = "Windows 10 64-bit";
                        IsX64 = true;
                        return;
                    }
                    else
                    {
                        iOsVersion = OperatingSystemCode.WIN_10;
                        sOsVersion = "Windows 10";
                        return;
                    }
                }
            }
        }

        private void GetSMBIOSData()
        {
            ManagementObjectSearcher getBaseBoard = null;
            int trycount = 0;

            // Retries only when the constructor throws, sleeping 1 s each time. trycount stops the
            // loop after at most 31 attempts.
            while (getBaseBoard == null)
            {
                try
                {
                    getBaseBoard = new ManagementObjectSearcher(@"root\CIMV2",
                        "SELECT Manufacturer,Product,Version FROM Win32_BaseBoard");

                    if (getBaseBoard != null)
                    {
                        break;
                    }
                }
                catch (Exception ex)
                {
                    getBaseBoard = null;
                    System.Threading.Thread.Sleep(1000);
                }

                trycount++;

                if (trycount > 30)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// The visual must already be attached to a PresentationSource, or source is null. M11 is
        /// device pixels per DIP, e.g. 1.25 at 120 DPI.
        /// </summary>
        public static void GetResolutionAndDpi(System.Windows.Media.Visual visual)
        {
            PresentationSource source = PresentationSource.FromVisual(visual);
            dDPI = source.CompositionTarget.TransformToDevice.M11;

            //! Scaling
            if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width <= 1920)
            {
                // This compares the width cached at type load with the live width. If they are
                // unchanged, the result is always 0.5. For a cached width of 1920 and a live width
                // of 1280, it is 1920 / 1280 * 0.5 = 0.75.
                dScaling = (double)iPrimaryScreenWidth / (double)System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width * 1920 / 3840;
            }
            else
            {
                dScaling = 0.5;
            }
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            if (ActiveXObj != null)
            {
                ActiveXObj.Release();
            }
        }

        public static ActiveXObject ActiveXObj = null;

        public static bool bVR_Continue = false;
    }
}
