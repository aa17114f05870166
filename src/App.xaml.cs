/*
 * Runs the startup checks of a single-instance WPF application. A named mutex keyed on the
 * assembly title detects a copy that is already running; in that case the registered WM_SHOWAPP
 * message is broadcast and this process exits. The first copy merges three dictionaries into the
 * application resources: a language dictionary and an optional custom dictionary, both chosen by
 * the system language ID with 1033 as the fallback, and an image dictionary chosen by screen
 * width. It then rejects narrow screens and Windows versions outside 7 through 10, builds a WMI
 * baseboard query with retries, reads the /mini argument and creates the shared ActiveXObject,
 * whose support result can raise three more errors. Each failed check stores a code in the static
 * iStartupError and returns at once, so a later step runs only when every earlier one passed; on
 * exit the ActiveXObject is released.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using MicroStar.OverClock.ActiveX;
using MicroStar.OverClock.ActiveX.method;
using System.Reflection;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Management;
using System.Windows.Media;

namespace X_Boost
{
    /// <summary>
    /// App.xaml 的互動邏輯
    /// </summary>
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// Holds the named mutex. Its name is the assembly title, so every copy of the same build
        /// looks up the same system-wide mutex name.
        /// </summary>
        private Mutex _mutex;
        /// <summary>
        /// 星魔式包含Gaming(X_Boost)和Creator(Creator Toolbox)
        /// 這兩個來源的檔案需要格外注意處理
        /// </summary>
        public static string sStyleKind = "Gaming";
        /// <summary>
        /// 啟動時檢查過程遇到的錯誤類型
        /// 抓到不為零的錯誤需要轉出綁定的錯誤訊息
        /// 並且關掉程式
        /// </summary>
        public static ErrorCode iStartupError = ErrorCode.PELRAVEL_ERR_NOTHING;
        /// <summary>
        /// Turns true in Application_Startup only when an argument equals "/mini", and nothing
        /// shown sets it back to false.
        /// </summary>
        public static Boolean bMiniMode = false;
        private static String sManufacturer = "";
        private static string sMBModel = "";
        private static string sSystemModel = "";
        private static List<string> SupportModels = new List<string>();
        private static List<string> SupportSystemModels = new List<string>();
        /// <summary>
        /// Read once when the class initializes, in device pixels. Later resolution changes are not
        /// reflected here, which GetResolutionAndDpi relies on when it compares this with the
        /// current width.
        /// </summary>
        public static int iPrimaryScreenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
        /// <summary>
        /// WinForms WorkingArea leaves out the taskbar and docked bars, so this height is smaller
        /// than the full screen height; like the width, it is captured once at type initialization.
        /// </summary>
        public static int iPrimaryScreenWorkingAreaHeight = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height;

        /// <summary>
        /// DPI
        /// 功能：記錄當前解析度的DPI
        /// </summary>
        public static double dDPI = 1;

        /// <summary>
        /// Scaling
        /// 功能：計算x-Ai工具Mini視窗TablePopup右方間距
        /// </summary>
        public static double dScaling = 1;

        /// <summary>
        /// 原4K大小為以下大小
        /// 這是基礎大小
        /// 未來可能可以拿來計算Window相對大小
        /// </summary>
        public static readonly Size MainWindowViewSize = new Size(1700, 1300);
        public static readonly Size InfoWindowViewSize = new Size(900, 380);
        public static readonly Size SettingWindowViewSize = new Size(900, 380);
        public static readonly Size VRAlertWindowViewSize = new Size(1000, 650);
        public static readonly Size CloseAPPWindowViewSize = new Size(700, 850);

        /// <summary>
        /// Folder of the running assembly. The loose-file checks for Resources\Langs and
        /// Resources\Custom are built on this path, ahead of the relative-URI attempts.
        /// </summary>
        public static readonly string sAppStartupPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        public static readonly string sSystemTempPath = Path.GetTempPath();
        /// <summary>
        /// Requires the entry assembly to carry an AssemblyTitleAttribute, because element [0] of
        /// the attribute array is taken. The title is also the mutex name used for single-instance
        /// detection.
        /// </summary>
        public static readonly string sAppTitleName = ((AssemblyTitleAttribute)Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), true)[0]).Title;
        public static readonly string sAppVersion = Assembly.GetEntryAssembly().GetName().Version.Major.ToString() + "." + Assembly.GetEntryAssembly().GetName().Version.Minor.ToString() + "." + Assembly.GetEntryAssembly().GetName().Version.Build.ToString() + "." + Assembly.GetEntryAssembly().GetName().Version.Revision.ToString().PadLeft(2, '0');
        /// <summary>
        /// sOsVersion
        /// 功能：抓到當下作業系統版本，並記錄在此變數中
        /// </summary>
        private static OperatingSystemCode iOsVersion = default(OperatingSystemCode);
        /// <summary>
        /// Readable name set together with iOsVersion in GetOSVerison. It becomes "Unknown" when
        /// GetVersionEx fails, and it stays empty when no version branch matches.
        /// </summary>
        private static String sOsVersion = "";
        /// <summary>
        /// IS_X64
        /// 功能：判斷作業系統是否為64位元 
        /// </summary>
        public static Boolean IsX64 = false;

        /// <summary>
        /// The Windows LANGID, read once at type initialization. It is used as the file name for
        /// the language and custom dictionaries; for example, 1033 selects
        /// Resources\Langs\1033.xaml.
        /// </summary>
        private static ushort usSystemDefaultLangID = GetSystemDefaultLangID();
        /// <summary>
        /// 視窗訊息
        /// 功能：與DLL共用視窗訊息，取得從DLL端來的視窗訊息。
        /// </summary>
        public static readonly int WM_SHOWAPP = RegisterWindowMessage("WM_SHOWAPP_X_BOOST");
        /// <summary>
        /// VR: Continue
        /// 功能：紀錄是否要接著顯示UAC
        /// </summary>
        public static Boolean bVR_Continue = false;
        
        #region 函示部分
        /// <summary>
        /// Out Dll
        /// 取得作業系統語系
        /// output:Success
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern ushort GetSystemDefaultLangID();

        /// <summary>
        /// Out Dll
        /// 取得作業系統版本代號
        /// output:Success
        /// </summary>
        /// <returns>Success</returns>
        [DllImport("kernel32.dll")]
        private static extern bool GetVersionEx(ref OSVERSIONINFOEX osVersionInfo);

        /// <summary>
        /// Mirrors the Win32 OSVERSIONINFOEX layout field by field, so the order and sizes must not
        /// change. Its default ANSI character set matches the GetVersionEx import, which has no
        /// CharSet, so the 128-character buffer agrees with the size reported through
        /// Marshal.SizeOf.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct OSVERSIONINFOEX
        {
            /// <summary>
            /// Must hold the marshalled size of this struct before GetVersionEx is called;
            /// GetVersionEx uses it to recognise the extended structure.
            /// </summary>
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
            /// <summary>
            /// Compared with OperatingSystemProductType. Only VER_NT_WORKSTATION (1) lets the 5.2,
            /// 6.x and 10.0 branches of GetOSVerison assign a version.
            /// </summary>
            public Byte wProductType;
            public Byte wReserved;
        }
        #endregion

        /// <summary>
        /// 啟動的流程
        /// 參考文件：X-Boost_Start_Check.pdf
        /// 啟動流程會遇到一些問題，並且回應錯誤狀況
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // OpenExisting succeeds only when another process already created the mutex. That case
            // is a second launch: the message is posted and the process exits before any resource
            // loading.
            try
            {
                // Throws WaitHandleCannotBeOpenedException when no mutex of this name exists,
                // which is the normal path for the first copy.
                _mutex = Mutex.OpenExisting(sAppTitleName);
                // PostMessage only queues WM_SHOWAPP for every top-level window (HWND_BROADCAST)
                // and returns without waiting, so Environment.Exit follows at once with exit code
                // 0.
                PostMessage((IntPtr)App.HWND_BROADCAST, App.WM_SHOWAPP, IntPtr.Zero, IntPtr.Zero);
                Environment.Exit(0);
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                // Creating the mutex owns it only when no other copy made it first; a copy that
                // started at the same moment loses and ends as above. The owned mutex stays
                // referenced from _mutex for the life of the process, which keeps later copies
                // detecting this one.
                _mutex = new Mutex(true, sAppTitleName, out bool bCreatedNew);
                if (!bCreatedNew)
                {
                    PostMessage((IntPtr)App.HWND_BROADCAST, App.WM_SHOWAPP, IntPtr.Zero, IntPtr.Zero);
                    Environment.Exit(0);
                }
            }
            // The language lookup tries four sources in order: the loose file named after the
            // LANGID, the relative resource, the loose 1033 file, then the relative 1033 resource.
            // For example, LANGID 1028 with neither a 1028 file nor a 1028 resource ends on 1033,
            // and only when all four fail is LANG_NOT_FIND set.
            ResourceDictionary LangsFileLocation = new ResourceDictionary();

            // 步驟 1: 檢查配置一致性
            if (File.Exists(string.Format(@"{0}\Resources\Langs\{1}.xaml", sAppStartupPath, usSystemDefaultLangID)))
            {
                LangsFileLocation.Source = new Uri(string.Format(@"{0}\Resources\Langs\{1}.xaml", sAppStartupPath, usSystemDefaultLangID), UriKind.RelativeOrAbsolute);
            }
            else
            {
                try
                {
                    // Setting Source loads the dictionary at once, so a missing relative resource
                    // throws here, and the catch moves on to the English fallback. WPF resolves
                    // the relative URI against the application's base URI, not the startup folder.
                    LangsFileLocation.Source = new Uri(string.Format(@"Resources/Langs/{0}.xaml", usSystemDefaultLangID), UriKind.RelativeOrAbsolute);
                }
                catch
                {
                    #region fallback to english
                    if (File.Exists(string.Format(@"{0}\Resources\Langs\1033.xaml", sAppStartupPath)))
                    {
                        LangsFileLocation.Source = new Uri(string.Format(@"{0}\Resources\Langs\1033.xaml", sAppStartupPath), UriKind.RelativeOrAbsolute);
                    }
                    else
                    {
                        try
                        {
                            LangsFileLocation.Source = new Uri("Resources/Langs/1033.xaml", UriKind.RelativeOrAbsolute);
                        }
                        catch
                        {
                            // Returning here leaves the application with no merged dictionaries at
                            // all.
                            iStartupError = ErrorCode.PELRAVEL_ERR_LANG_NOT_FIND;
                            return;
                        }
                    }
                    #endregion
                }
            }
            // Merged dictionaries added later are searched first. The language, image and custom
            // dictionaries are added in that order, so a key in the custom dictionary overrides
            // the same key in the two earlier ones.
            if (LangsFileLocation.Source != null)
            {
                this.Resources.MergedDictionaries.Add(LangsFileLocation);
            }
            ResourceDictionary ImageFileLocation = new ResourceDictionary();

            // 步驟 2: 檢查資源配置
            try
            {
                // The width captured at startup picks the set: 1920 or less uses 1080p, and
                // anything wider uses 2160p. For example, 2560 selects 2160p. There is no fallback
                // between the two sets; if loading fails, RESOURCE_NOT_FIND is set.
                if (iPrimaryScreenWidth <= 1920)
                {
                    ImageFileLocation.Source = new Uri("Resources/Img/1080p/GamingImage.xaml", UriKind.RelativeOrAbsolute);
                }
                else
                {
                    ImageFileLocation.Source = new Uri("Resources/Img/2160p/GamingImage.xaml", UriKind.RelativeOrAbsolute);
                }
            }
            catch
            {
                iStartupError = ErrorCode.PELRAVEL_ERR_RESOURCE_NOT_FIND;
                return;
            }
            if (ImageFileLocation.Source != null)
            {
                this.Resources.MergedDictionaries.Add(ImageFileLocation);
            }

            // Uses the same four-step lookup as the language dictionary. If all four fail, the
            // empty catch leaves Source null and startup continues without custom overrides.
            ResourceDictionary CustomFileLocation = new ResourceDictionary();
            // 步驟 3: 檢查自定義例外配置
            if (File.Exists(string.Format(@"{0}\Resources\Custom\{1}.xaml", sAppStartupPath, usSystemDefaultLangID)))
            {
                CustomFileLocation.Source = new Uri(string.Format(@"{0}\Resources\Custom\{1}.xaml", sAppStartupPath, usSystemDefaultLangID), UriKind.RelativeOrAbsolute);
            }
            else
            {
                try
                {
                    CustomFileLocation.Source = new Uri(string.Format(@"Resources/Custom/{0}.xaml", usSystemDefaultLangID), UriKind.RelativeOrAbsolute);
                }
                catch
                {
                    #region fallback to english
                    if (File.Exists(string.Format(@"{0}\Resources\Custom\1033.xaml", sAppStartupPath)))
                    {
                        CustomFileLocation.Source = new Uri(string.Format(@"{0}\Resources\Custom\1033.xaml", sAppStartupPath), UriKind.RelativeOrAbsolute);
                    }
                    else
                    {
                        try
                        {
                            CustomFileLocation.Source = new Uri(string.Format(@"Resources/Custom/1033.xaml"), UriKind.RelativeOrAbsolute);
                        }
                        catch
                        {
                        }
                    }
                    #endregion
                }
            }
            // This null check matters for the custom dictionary, because its last fallback
            // swallows the exception and leaves Source unset.
            if (CustomFileLocation.Source != null)
            {
                this.Resources.MergedDictionaries.Add(CustomFileLocation);
            }

            // 步驟 4: 檢查螢幕解析度
            if (iPrimaryScreenWidth < 768)
            {
                iStartupError = ErrorCode.PELRAVEL_ERR_SCREEN_RESOLUTION_NOT_SUPPORT;
                return;
            }
            // GetOSVerison only sets iStartupError when GetVersionEx itself fails. The check right
            // after it stops startup before the version range test.
            GetOSVerison();
            if (iStartupError != ErrorCode.PELRAVEL_ERR_NOTHING)
            {
                return;
            }

            // 步驟 5: 檢查作業系統版本
            //Check if Windows Version is Win xp & win 2000
            //iOsVersion is Gloable Variable for check Windows Version
            if (iOsVersion < OperatingSystemCode.WIN_7 || iOsVersion > OperatingSystemCode.WIN_10_64)
            {
                iStartupError = ErrorCode.PELRAVEL_ERR_OS_NOT_SUPPORT;
                return;
            }
            
            GetSMBIOSData();

            bool bSupport = true;

            if (!bSupport)
            {
                iStartupError = ErrorCode.PELRAVEL_ERR_PLATFORM_NOT_SUPPORT;
                return;
            }

            //判斷是否有小視窗要Loading
            for (int i = 0; i != e.Args.Length; i++)
            {
                // The comparison is ordinal and case-sensitive, so "/Mini" does not match, and
                // arguments other than "/mini" are ignored.
                if (e.Args[i] == "/mini")
                {
                    App.bMiniMode = true;
                }
            }
            // 步驟 6: 檢查必要元件的安裝狀況 
            ActiveXObj = new ActiveXObject();
            // Only the three listed results stop startup; any other value lets startup finish.
            // ActiveXObj stays assigned even when a check fails, so Application_Exit still
            // releases it.
            XVersion.SupportType ret = ActiveXObj.IsSupport;
            if (ret == XVersion.SupportType.NOT_FIND)
            {
                iStartupError = ErrorCode.PELRAVEL_ERR_API_NOT_FIND;
                return;
            }
            if (ret == XVersion.SupportType.NOT_SUPPORT)
            {
                iStartupError = ErrorCode.PELRAVEL_ERR_API_NOT_SUPPORT;
                return;
            }
            if (ret == XVersion.SupportType.NOT_COMPATIBLE)
            {
                iStartupError = ErrorCode.PELRAVEL_ERR_API_NOT_COMPATIBLE;
                return;
            }
        }

        #region 步驟 5: 作業系統版本函示

        /// <summary>
        /// GetOSVerison
        /// 是一個副程式，再判斷操作系統版本
        /// </summary>
        private void GetOSVerison()
        {
            OSVERSIONINFOEX osvi = new OSVERSIONINFOEX();
            // Major and minor numbers come from Environment.OSVersion, while the product type
            // comes from GetVersionEx. The 64-bit split comes from
            // Environment.Is64BitOperatingSystem.
            OperatingSystem vOS = System.Environment.OSVersion;

            // Marshal.SizeOf returns the unmanaged size, including the 128-character string
            // buffer, which GetVersionEx checks against the structure it expects.
            osvi.dwOSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX));

            // A failed call sets UNKNOWN_OS and returns before any version is assigned, so
            // iOsVersion keeps its default 0.
            if (!App.GetVersionEx(ref osvi))
            {
                iStartupError = ErrorCode.PELRAVEL_ERR_UNKNOWN_OS;
                sOsVersion = "Unknown";
                return;
            }

            // For major version 5, minor versions other than 0, 1 or a workstation 2 match no
            // branch, and iOsVersion keeps its prior value.
            if (vOS.Version.Major == 5)
            {
                if (vOS.Version.Minor == 0)
                {
                    iOsVersion = OperatingSystemCode.WIN_2000;
                    sOsVersion = "Windows 2000";
                }
                else if (vOS.Version.Minor == 1)
                {
                    iOsVersion = OperatingSystemCode.WIN_XP;
                    sOsVersion = "Windows XP";
                }
                else if (vOS.Version.Minor == 2 && osvi.wProductType == (byte)OperatingSystemProductType.VER_NT_WORKSTATION)
                {
                    iOsVersion = OperatingSystemCode.WIN_XP_64;
                    sOsVersion = "Windows XP 64-bit";
                    IsX64 = true;
                }
            }
            else if (vOS.Version.Major == 6)
            {
                // Each 6.x branch requires a workstation product type. A server or domain
                // controller of the same version falls through without a code and is later
                // rejected by the range check.
                if (vOS.Version.Minor == 0 && osvi.wProductType == (byte)OperatingSystemProductType.VER_NT_WORKSTATION)
                {
                    if (Environment.Is64BitOperatingSystem)
                    {
                        iOsVersion = OperatingSystemCode.WIN_VISTA_64;
                        sOsVersion = "Windows Vista 64-bit";
                        IsX64 = true;
                    }
                    else
                    {
                        iOsVersion = OperatingSystemCode.WIN_VISTA;
                        sOsVersion = "Windows Vista";
                    }
                }
                else if (vOS.Version.Minor == 1 && osvi.wProductType == (byte)OperatingSystemProductType.VER_NT_WORKSTATION)
                {
                    // IsX64 is only ever set to true, in the 64-bit branches, and starts false, so
                    // a 32-bit system leaves it false.
                    if (Environment.Is64BitOperatingSystem)
                    {
                        iOsVersion = OperatingSystemCode.WIN_7_64;
                        sOsVersion = "Windows 7 64-bit";
                        IsX64 = true;
                    }
                    else
                    {
                        iOsVersion = OperatingSystemCode.WIN_7;
                        sOsVersion = "Windows 7";
                    }
                }
                else if (vOS.Version.Minor == 2 && osvi.wProductType == (byte)OperatingSystemProductType.VER_NT_WORKSTATION)
                {
                    if (Environment.Is64BitOperatingSystem)
                    {
                        iOsVersion = OperatingSystemCode.WIN_8_64;
                        sOsVersion = "Windows 8 64-bit";
                        IsX64 = true;
                    }
                    else
                    {
                        iOsVersion = OperatingSystemCode.WIN_8;
                        sOsVersion = "Windows 8";
                    }
                }
                else if (vOS.Version.Minor == 3 && osvi.wProductType == (byte)OperatingSystemProductType.VER_NT_WORKSTATION)
                {
                    if (Environment.Is64BitOperatingSystem)
                    {
                        // For example, 6.3 on a 64-bit workstation gives WIN_81_64 (14) and
                        // "Windows 8.1 64-bit".
                        iOsVersion = OperatingSystemCode.WIN_81_64;
                        sOsVersion = "Windows 8.1 64-bit";
                        IsX64 = true;
                    }
                    else
                    {
                        iOsVersion = OperatingSystemCode.WIN_81;
                        sOsVersion = "Windows 8.1";
                    }
                }
            }
            else if (vOS.Version.Major == 10 && vOS.Version.Minor == 0 && osvi.wProductType == (byte)OperatingSystemProductType.VER_NT_WORKSTATION)
            {
                // For example, 10.0 on a 64-bit workstation gives WIN_10_64 (16), the highest code
                // the startup range check accepts.
                if (Environment.Is64BitOperatingSystem)
                {
                    iOsVersion = OperatingSystemCode.WIN_10_64;
                    sOsVersion = "Windows 10 64-bit";
                    IsX64 = true;
                }
                else
                {
                    iOsVersion = OperatingSystemCode.WIN_10;
                    sOsVersion = "Windows 10";
                }
            }

        }

        /// <summary>
        /// GetSMBIOSData()
        /// 抓到系統和板信資訊
        /// </summary>
        private void GetSMBIOSData()
        {
            // Retries while the searcher is null, for retry 0 through 30, which allows at most 31
            // attempts. Each exception clears the searcher and sleeps one second, so a
            // persistently busy WMI adds roughly half a minute to startup.
            ManagementObjectSearcher searcher = null;
            // 有時會發生 Busy 下 throw 注意 exception
            for(int retry = 0; searcher == null && retry <= 30; retry++)
            {
                try
                {
                    // Targets the root\CIMV2 namespace and asks only for the Manufacturer, Product
                    // and Version columns of Win32_BaseBoard.
                    searcher = new ManagementObjectSearcher(@"root\CIMV2", "SELECT Manufacturer,Product,Version FROM Win32_BaseBoard");
                    if (searcher != null)
                    {
                        break;
                    }
                }
                catch(Exception)
                {
                    searcher = null;
                    System.Threading.Thread.Sleep(1000);
                }
            }
        }
        #endregion 步驟 5: 作業系統版本函示

        /// <summary>
        /// The visual must already be connected to a presentation source, such as a shown window,
        /// because FromVisual is dereferenced directly. M11 is the horizontal device scale; for
        /// example, 150% display scaling gives dDPI 1.5.
        /// </summary>
        public static void GetResolutionAndDpi(Visual visual)
        {
            dDPI = PresentationSource.FromVisual(visual).CompositionTarget.TransformToDevice.M11;

            // The current primary-screen width decides the branch, while the formula also uses the
            // width captured at startup. For example, if both are 1920, the result is
            // 1920/1920*1920/3840 = 0.5. If the width changed from 1600 at startup to 1920 now,
            // the result is 1600/1920*0.5 ≈ 0.4167.
            if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width <= 1920)
            {
                // 我們設定尺寸設定最大值為 自身Screen.PrimaryScreen.Bounds.Width * 1920 / 3840
                // 為了讓該參數取得一致的值，將解析度提升至1920x960，DPI回復100%
                dScaling = (double)iPrimaryScreenWidth / Screen.PrimaryScreen.Bounds.Width * 1920 / 3840;
            }
            else
            {
                // Screens wider than 1920 get a fixed 0.5. This equals what the other branch
                // yields whenever the width has not changed since startup.
                dScaling = 0.50;
            }
        }

        /// <summary>
        /// ActiveXObj is still null when startup returned before step 6 or when a second copy
        /// ended, so it is released only when it was created.
        /// </summary>
        private void Application_Exit(object sender, ExitEventArgs e)
        {
            if (ActiveXObj != null)
            {
                ActiveXObj.Release();
            }
        }

        /// <summary>
        /// ErrorCode
        /// 啟動來源
        /// SSC:Turn on
        /// </summary>
        public enum ErrorCode : uint
        {
            /// <summary>
            /// NOTHING
            /// 沒問題
            /// </summary>
            PELRAVEL_ERR_NOTHING = 0,

            /// <summary>
            /// LANG_NOT_FIND
            /// 找不到語系檔
            /// </summary>
            PELRAVEL_ERR_LANG_NOT_FIND = 1,

            /// <summary>
            /// RESOURCE_NOT_FIND
            /// 找不到資源檔
            /// 語系檔中註冊的圖片，未被找尋到任一個圖檔
            /// </summary>
            PELRAVEL_ERR_RESOURCE_NOT_FIND = 2,

            /// <summary>
            /// 螢幕解析度不支援
            /// SCREEN_RESOLUTION_NOT_SUPPORT
            /// </summary>
            PELRAVEL_ERR_SCREEN_RESOLUTION_NOT_SUPPORT = 3,

            /// <summary>
            /// 作業系統不支援
            /// OS_NOT_SUPPORT
            /// </summary>
            PELRAVEL_ERR_OS_NOT_SUPPORT = 4,
            /// <summary>
            /// API不存在
            /// API_NOT_SUPPORT
            /// </summary>
            PELRAVEL_ERR_API_NOT_SUPPORT = 5,
            /// <summary>
            /// API不相容
            /// API_NOT_COMPATIBLE
            /// </summary>
            PELRAVEL_ERR_API_NOT_COMPATIBLE = 6,
            /// <summary>
            /// API_NOT_FIND
            /// 找不到API
            /// </summary>
            PELRAVEL_ERR_API_NOT_FIND = 7,
            /// <summary>
            /// 主機板型號不支援比對不到
            /// </summary>
            PELRAVEL_ERR_PLATFORM_NOT_SUPPORT = 8,
            /// <summary>
            /// 未知的作業系統
            /// </summary>
            PELRAVEL_ERR_UNKNOWN_OS = 9,

            /// <summary>
            /// 目前DLL和作業系統可能沒有連線的情況
            /// PELRAVEL_ERR_NO_CONNECTIONS_AVAILABLE
            /// </summary>
            PELRAVEL_ERR_NO_CONNECTIONS_AVAILABLE = 10,
        };

        /// <summary>
        /// OperatingSystemProductType
        /// 作業系統類型
        /// </summary>
        private enum OperatingSystemProductType : byte
        {
            /// <summary>
            /// NonServerOS
            /// 非伺服器OS
            /// </summary>
            VER_NT_WORKSTATION = 1,

            /// <summary>
            /// DomainControler
            /// 域控制
            /// </summary>
            VER_NT_DOMAIN_CONTROLLER = 2,

            /// <summary>
            /// ServerOS
            /// 伺服器OS
            /// </summary>
            VER_NT_SERVER = 3,
        };
        /// <summary>
        /// OperatingSystemCode
        /// 作業系統代號
        /// </summary>
        public enum OperatingSystemCode
        {
            /// <summary>
            /// Never assigned. The unset default of an OperatingSystemCode field is 0.
            /// </summary>
            UNKNOWN = -1,
            /// <summary>
            /// Win2000
            /// 2000
            /// </summary>
            WIN_2000 = 4,
            /// <summary>
            /// WinXP
            /// XP
            /// </summary>
            WIN_XP = 5,
            /// <summary>
            /// WinXP_X64
            /// XP 64bit
            /// </summary>
            WIN_XP_64 = 6,
            /// <summary>
            /// Win_Vista
            /// Vista
            /// </summary>
            WIN_VISTA = 7,
            /// <summary>
            /// Win_Vista_X64
            /// Vista 64bit
            /// </summary>
            WIN_VISTA_64 = 8,
            /// <summary>
            /// Win7
            /// 7
            /// </summary>
            WIN_7 = 9,
            /// <summary>
            /// Win7_X64
            /// 7 64bit
            /// </summary>
            WIN_7_64 = 10,
            /// <summary>
            /// Win8
            /// 8
            /// </summary>
            WIN_8 = 11,
            /// <summary>
            /// Win8_X64
            /// 8 64bit
            /// </summary>
            WIN_8_64 = 12,
            /// <summary>
            /// Win8.1
            /// 8.1
            /// </summary>
            WIN_81 = 13,
            /// <summary>
            /// Win8.1_X64
            /// 8.1 64bit
            /// </summary>
            WIN_81_64 = 14,
            /// <summary>
            /// Win10
            /// 10
            /// </summary>
            WIN_10 = 15,
            /// <summary>
            /// Win10_X64
            /// 10 64bit
            /// </summary>
            WIN_10_64 = 16
        };
        /// <summary>
        /// 視窗訊息
        /// 功能：與DLL共用視窗訊息，取得從DLL端來的視窗訊息。
        /// </summary>
        public const int HWND_BROADCAST = 0xffff;
        /// <summary>
        /// Returns the same message ID for the same string in every process of the session, so all
        /// copies agree on WM_SHOWAPP. A return of 0 means registration failed.
        /// </summary>
        [DllImport("user32")]
        public static extern int RegisterWindowMessage(string message);
        /// <summary>
        /// Queues the message and returns without waiting for it to be handled. With
        /// HWND_BROADCAST, the message goes to every top-level window.
        /// </summary>
        [DllImport("user32")]
        public static extern bool PostMessage(
        IntPtr hwnd, int msg,
        IntPtr wparam, IntPtr lparam);

        #region APIs
        /// <summary>
        /// ActiveXObj
        /// 功能：執行Class與DLL溝通執行功能
        /// </summary>
        public static ActiveXObject ActiveXObj;
        #endregion
    }
}
