/*
 * Main window of a tray-resident tool that turns speed-up features on and off through the shared
 * App.ActiveXObj object and shows live read and write speeds for each drive. The constructor does
 * its setup only when App.iStartupError is PELRAVEL_ERR_NOTHING: it builds the tray icon, creates
 * the timers, syncs the checkboxes from App.ActiveXObj, and sets bInit last. bInit keeps the
 * handlers from writing back to App.ActiveXObj while the constructor is assigning IsChecked. The
 * window has two modes. bt_X_Boost selects trigger-mode presets that drive the CornersViewLayout
 * chart. bt_USB_Speed_Up shows individual toggles and a one-second poll that fills the drive list
 * on the UI thread. The child windows are fields that live as long as this window; they are
 * resized and centred together and hidden or shown with it, and every exit path disposes the tray
 * icon and closes all of them.
 */
using Microsoft.Win32;
using CornersView;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Drawing;
using MicroStar.OverClock.ActiveX;
using System.Timers;
using X_Boost;
using System.Windows.Threading;
using System.Threading;
using System.Drawing.Imaging;
using System.Windows.Interop;

namespace X_Boost
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// Created only when startup succeeded, so it stays null otherwise; each teardown path
        /// null-checks it before calling Dispose.
        /// </summary>
        public System.Windows.Forms.NotifyIcon notifyIcon;
        /// <summary>
        /// The child windows are created once with the main window and then shown or hidden, not
        /// recreated; their bInfo, bSetting and bMsg flags record whether the user left them open,
        /// so restoring the main window can reopen them.
        /// </summary>
        public SettingWindow setting = new SettingWindow();
        public InfoWindow info = new InfoWindow();

        public MsgWindow Msg = new MsgWindow();
        public Window_VR_System_Alert window_VR_System_Alert = new Window_VR_System_Alert();
        public Window_CloseAPP window_CloseAPP = new Window_CloseAPP();

        /// <summary>
        /// WPF raises Checked and Unchecked when IsChecked is assigned in code, so the
        /// constructor's checkbox sync would call into App.ActiveXObj without this flag; the
        /// handlers act only once it is true.
        /// </summary>
        private bool bInit;
        /// <summary>
        /// Kept index-aligned with Cv_Application_Childs.Children: entry i holds the drive shown by
        /// row i, so both lists must always be added to and removed from together.
        /// </summary>
        private List<Storage_info> tempUSBStorageInfo = new List<Storage_info>();
        /// <summary>
        /// One-second poll of drive statistics; it runs only in speed-up mode and is stopped while
        /// the window is minimized.
        /// </summary>
        private System.Timers.Timer AppTimer;
        /// <summary>
        /// One-shot two-second timer that ends the VR optimizing overlay started in
        /// ch_VR_Ready_Control_Checked.
        /// </summary>
        private System.Timers.Timer MaskTimer;

        /// <summary>
        /// Chart added to Canvas_Main in Window_Loaded; each preset handler replaces its
        /// ArrayLevels with five values.
        /// </summary>
        MainLayout CornersViewLayout = new MainLayout();

        /// <summary>
        /// Serializes UpdateGraphicPathUI so the cache and the canvas rows are never reconciled by
        /// two calls at once.
        /// </summary>
        private static object locker = new object();
        private CGIFParse _CGIFParse;

        /// <summary>
        /// Parameterless delegate used to marshal the timer callbacks onto the UI thread via
        /// Dispatcher.Invoke.
        /// </summary>
        private delegate void TimerDispatcherDelegate();

        public MainWindow()
        {
            InitializeComponent();
            this.Title = App.sAppTitleName;

            // On any startup error none of this runs, so the timers and notifyIcon stay null and
            // bInit stays false; Window_Loaded then reports the error and closes.
            if (App.iStartupError == App.ErrorCode.PELRAVEL_ERR_NOTHING)
            {
                Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);

                notifyIcon = new System.Windows.Forms.NotifyIcon();
                notifyIcon.BalloonTipText = App.sAppTitleName;
                notifyIcon.Text = App.sAppTitleName;

                // The icon is read as a pack resource whose URI is stored in the Str_Icon_Path
                // resource string.
                Stream iconStream = System.Windows.Application.GetResourceStream(new Uri(this.FindResource("Str_Icon_Path").ToString())).Stream;

                notifyIcon.Icon = new System.Drawing.Icon(iconStream);

                System.Windows.Forms.ContextMenu notifyIconMenu = new System.Windows.Forms.ContextMenu();

                System.Windows.Forms.MenuItem menuItemExit = new System.Windows.Forms.MenuItem();

                // Both menu items share notifyIconMenuItem_Click, which tells them apart only by
                // Index: 0 is Exit and 1 is Show.
                menuItemExit.Index = 0;
                menuItemExit.Text = this.FindResource("Str_ti_Exit").ToString();
                menuItemExit.Click += new EventHandler(notifyIconMenuItem_Click);
                notifyIconMenu.MenuItems.Add(menuItemExit);

                System.Windows.Forms.MenuItem menuItemShowApp = new System.Windows.Forms.MenuItem();

                menuItemShowApp.Index = 1;
                menuItemShowApp.Text = this.FindResource("Str_ti_Show").ToString();
                menuItemShowApp.Click += new EventHandler(notifyIconMenuItem_Click);
                notifyIconMenu.MenuItems.Add(menuItemShowApp);

                notifyIcon.ContextMenu = notifyIconMenu;
                notifyIcon.Visible = true;
                // 1000 is the requested balloon timeout in milliseconds.
                notifyIcon.ShowBalloonTip(1000);
                notifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(notifyIcon_MouseDouble_Click);
                this.SourceInitialized += new EventHandler(MainWindow_SourceInitialized);

                // The GIF plays on Cv_MaskGif inside MaskGrid; it is started when VR mode is
                // enabled and stopped by the mask timer.
                this._CGIFParse = new CGIFParse();
                this._CGIFParse.SetGIFAnimation("pack://application:,,,/Images/Gaming/VROptimizing.gif", Cv_MaskGif, false, true);

                // Created disabled; it is enabled further down only if trigger mode is off.
                AppTimer = new System.Timers.Timer(1000);
                AppTimer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
                AppTimer.Interval = 1000;
                AppTimer.Enabled = false;

                MaskTimer = new System.Timers.Timer(2000);
                MaskTimer.Elapsed += new ElapsedEventHandler(OnMaskTimedEvent);
                MaskTimer.Interval = 2000;
                // With AutoReset false the timer fires once each time it is enabled, so each VR
                // enable shows the overlay for two seconds.
                MaskTimer.AutoReset = false;

                // Convert.ToString turns a null from GetValue, returned when the key is absent,
                // into "", so a missing key or an empty value keeps the VR row visible. A
                // non-empty AppVersion hides the VR row and moves the ch_Optane_Boost_Control row
                // up into its slot.
                if (Convert.ToString(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\PELRAVEL\GamingApp", "AppVersion", "")) != "")
                {
                    //VR Ready item on main window hide
                    ch_VR_Ready_Control.Visibility = Visibility.Hidden;

                    //Optane Boost move up
                    ch_Optane_Boost_Control.Margin = ch_VR_Ready_Control.Margin;
                }

                // The ch_Optane_Boost_Control row is shown only when DISK.OptaneVolume reports
                // true.
                if (!App.ActiveXObj.DISK.OptaneVolume)
                {
                    //disk no exist volume
                    ch_Optane_Boost_Control.Visibility = Visibility.Hidden;
                }

                // Monitoring is switched on here, and again on entering speed-up mode, whenever it
                // is found off.
                if(!App.ActiveXObj.SYSTEM.Monitor)
                {
                    App.ActiveXObj.SYSTEM.SetMonitor(true);
                }

                // The poll starts and the checkboxes mirror App.ActiveXObj only when trigger mode
                // is off; in trigger mode they keep their XAML state, which
                // bt_USB_Speed_Up_Checked later pushes to App.ActiveXObj.
                if(!App.ActiveXObj.TriggerMode.Optimize)
                {
                    //start to update ui

                    //set usb speed up and storage speed up and VR Ready control check status
                    AppTimer.Enabled = true;

                    if (App.ActiveXObj.USB.Optimize)
                    {
                        ch_USB_Speed_Up_Control.IsChecked = true;
                    }
                    else
                    {
                        ch_USB_Speed_Up_Control.IsChecked = false;
                    }

                    if (App.ActiveXObj.DISK.Optimize)
                    {
                        ch_STORAGE_Speed_Up_Control.IsChecked = true;
                    }
                    else
                    {
                        ch_STORAGE_Speed_Up_Control.IsChecked = false;
                    }

                    if (App.ActiveXObj.GAMINGAPP.VRMode)
                    {
                        ch_VR_Ready_Control.IsChecked = true;
                    }
                    else
                    {
                        ch_VR_Ready_Control.IsChecked = false;
                    }

                    if (App.ActiveXObj.DISK.OptaneDisk)
                    {
                        ch_Optane_Boost_Control.IsChecked = true;
                    }
                    else
                    {
                        ch_Optane_Boost_Control.IsChecked = false;
                    }

                }


                // Set last so that every IsChecked assignment above was made while the handlers
                // were still inert.
                bInit = true;
            }
        }

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            DisplayChangeUpdateUISize();
        }

        /// <summary>
        /// Runs on a timer thread: it refreshes the storage statistics there, then blocks on
        /// Dispatcher.Invoke until the UI thread has redrawn the list, because the controls may
        /// only be touched from the thread that owns them.
        /// </summary>
        private void OnTimedEvent(object sender, EventArgs e)
        {
            App.ActiveXObj.DISK.Update(MicroStar.OverClock.ActiveX.method.XDisk.UpdateType.StorageInfo);
            Dispatcher.Invoke(DispatcherPriority.Normal, new TimerDispatcherDelegate(this.UpdateGraphicPathUI));
        }

        private void OnMaskTimedEvent(object sender, EventArgs e)
        {
            // Marshals the overlay shutdown onto the UI thread for the same reason as
            // OnTimedEvent.
            Dispatcher.Invoke(DispatcherPriority.Normal, new TimerDispatcherDelegate(this.UpdateMaskGridUI));
        }

        /// <summary>
        /// Reconciles the cached drive list with DISK.Storages in three passes: drop vanished
        /// drives, refresh or append current ones, then redraw every row. Example: cache [disk 1,
        /// disk 3] and storages [disk 3, disk 5]. Pass one removes disk 1 and row 0, leaving [disk
        /// 3]. Pass two updates the speeds of disk 3 and appends disk 5 with a new row. Pass three
        /// places the rows at tops 0 and 46.
        /// </summary>
        private void UpdateGraphicPathUI()
        {
            //Speed-up update
            lock (locker)
            {
                //remove UI element if device unplug
                for (int i = 0; i < tempUSBStorageInfo.Count(); i++)
                {
                    // A cached drive stays only if some entry in DISK.Storages has the same
                    // disk_index.
                    bool bValid = false;
                    for (int j = 0; j < App.ActiveXObj.DISK.Storages.Count(); j++)
                    {
                        // Drives are matched by disk_index alone, not by name or position.
                        if (App.ActiveXObj.DISK.Storages.ElementAt(j).disk_index == tempUSBStorageInfo.ElementAt(i).disk_index)
                        {
                            bValid = true;
                        }
                    }
                    
                    // A cached drive that DISK.Storages no longer reports is dropped from the
                    // cache, and its row is removed from the canvas at the same index. i steps
                    // back so the entry that moves into this index is checked too.
                    if(!bValid)
                    {
                        //remove 'storage info' and 'ui element'
                        tempUSBStorageInfo.RemoveAt(i);
                        Cv_Application_Childs.Children.RemoveAt(i);
                        i--;

                    }

                }

                // Second pass: each reported drive either refreshes its cached speeds or, when its
                // disk_index is not cached, is appended at the end, so rows that already exist
                // keep their positions.
                for (int j = 0; j < App.ActiveXObj.DISK.Storages.Count(); j++)
                {
                    bool bValid = false;
                    for (int i = 0; i < tempUSBStorageInfo.Count(); i++)
                    {
                        if (App.ActiveXObj.DISK.Storages.ElementAt(j).disk_index == tempUSBStorageInfo.ElementAt(i).disk_index)
                        {
                            // Only read and write are refreshed; the cached entry's name and the
                            // row's label stay as they were when the drive was first added.
                            tempUSBStorageInfo.ElementAt(i).read = App.ActiveXObj.DISK.Storages.ElementAt(j).read;
                            tempUSBStorageInfo.ElementAt(i).write = App.ActiveXObj.DISK.Storages.ElementAt(j).write;
                            bValid = true;

                        }
                    }
                    if(!bValid)
                    {
                        //add new 'storage info' and 'ui element'
                        tempUSBStorageInfo.Add(App.ActiveXObj.DISK.Storages.ElementAt(j));

                        // The drive name is written once, when the row is created; the speed
                        // fields are filled by the redraw pass below.
                        UC_List_USB_Device _UC_List_USB_Device = new UC_List_USB_Device();
                        _UC_List_USB_Device.tk_Devcie_Name.Text = App.ActiveXObj.DISK.Storages.ElementAt(j).name;
                        Cv_Application_Childs.Children.Add(_UC_List_USB_Device);

                    }
                }

                //update current speed
                for (int i = 0; i < Cv_Application_Childs.Children.Count; i++)
                {
                    ((UC_List_USB_Device)Cv_Application_Childs.Children[i]).tk_Devcie_Read_Speed.Text = UnitConvert(tempUSBStorageInfo.ElementAt(i).read);
                    ((UC_List_USB_Device)Cv_Application_Childs.Children[i]).tk_Devcie_Write_Speed.Text = UnitConvert(tempUSBStorageInfo.ElementAt(i).write);

                    ((UC_List_USB_Device)Cv_Application_Childs.Children[i]).Margin = new Thickness(0, i * 46, 0, 0);
                    ((UC_List_USB_Device)Cv_Application_Childs.Children[i]).Visibility = Visibility.Visible;

                }

                // The canvas grows by 46 units per row to fit the stack, e.g. three drives give
                // 138 and no drives give 0.
                Cv_Application_Childs.Height = Cv_Application_Childs.Children.Count * 46;
            }
        }

        /// <summary>
        /// Called when MaskTimer fires: it stops the GIF and hides the overlay shown while VR mode
        /// was being enabled.
        /// </summary>
        private void UpdateMaskGridUI()
        {
            _CGIFParse.Stop();
            MaskGrid.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Formats bytes per second with 1000-based units and one decimal place. The branch is
        /// chosen by integer division, and the shown value by floating-point division. Example:
        /// 1,500,000 gives 1500 KB, which is not below 1000, then 1 MB, which is, so the result is
        /// "1.5 MB/s". Values of 10^15 and above all fall to TB/s.
        /// </summary>
        private string UnitConvert(ulong _uBytes)
        {
            if (_uBytes < 1000)
            {
                return String.Format("{0:0.0} B/s", _uBytes);
            }
            else if ((_uBytes / 1000) < 1000)
            {
                return String.Format("{0:0.0} KB/s", _uBytes / 1000.0);
            }
            else if ((_uBytes / 1000000) < 1000)
            {
                return String.Format("{0:0.0} MB/s", _uBytes / 1000000.0);
            }
            else if ((_uBytes / 1000000000) < 1000)
            {
                return String.Format("{0:0.0} GB/s", _uBytes / 1000000000.0);
            }
            else
            {
                return String.Format("{0:0.0} TB/s", _uBytes / 1000000000000.0);
            }
        }

        /// <summary>
        /// SourceInitialized is the first point at which the window has an HWND, so the message
        /// hook can only be attached here.
        /// </summary>
        private void MainWindow_SourceInitialized(object sender, EventArgs e)
        {
            HwndSource.FromHwnd(new WindowInteropHelper(this).Handle).AddHook(new HwndSourceHook(WndProc));
        }

        /// <summary>
        /// Listens for App.WM_SHOWAPP and restores the window only if it is minimized. Every
        /// message, handled or not, is left with handled false and IntPtr.Zero is returned, so
        /// normal processing continues.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == App.WM_SHOWAPP && this.WindowState == WindowState.Minimized)
            {
                // The message will just show our app when the app is minimized 
                this.Show();
                // Leaving the minimized state also raises Window_StateChanged, which restarts the
                // poll according to the current mode.
                this.WindowState = System.Windows.WindowState.Normal;

                // Child windows come back only if the user had left them open, but Topmost is set
                // on both either way.
                if (info.bInfo)
                {
                    info.Show();
                }

                info.Topmost = true;

                if (setting.bSetting)
                {
                    setting.Show();
                }

                setting.Topmost = true;
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Exit runs the same teardown as bt_Close_Click; Show restores the window like the
        /// WM_SHOWAPP hook, except that it acts even when the window is not minimized.
        /// </summary>
        private void notifyIconMenuItem_Click(object sender, EventArgs e)
        {
            //We click the 'Exit' or 'Show' by the context menu
            System.Windows.Forms.MenuItem item = (System.Windows.Forms.MenuItem)sender;
            if (item.Index == 0) // 'Exit' menu item
            {
                // The tray icon is disposed before the windows close.
                if (notifyIcon != null)
                    notifyIcon.Dispose();

                this.info.Close();
                this.setting.Close();
                this.Msg.Close();
                this.window_VR_System_Alert.Close();
                this.window_CloseAPP.Close();

                this.Close();
            }
            else if (item.Index == 1) // 'Show' menu item
            {
                this.Show();
                this.WindowState = System.Windows.WindowState.Normal;

                if (info.bInfo)
                {
                    info.Show();
                }

                info.Topmost = true;

                if (setting.bSetting)
                {
                    setting.Show();
                }

                setting.Topmost = true;
            }

        }

        /// <summary>
        /// Only a left double-click restores. When the window was minimized, the state change runs
        /// Window_StateChanged, which reopens the child windows whose flags are set.
        /// </summary>
        private void notifyIcon_MouseDouble_Click(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                //reopen xboost
                this.Show();
                this.WindowState = System.Windows.WindowState.Normal;
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove lets the user move the window by pressing anywhere the handler receives a
            // left-button press.
            this.DragMove();
        }

        /// <summary>
        /// Toggles the info window and keeps info.bInfo in step with it, so later restores know
        /// whether to reopen it.
        /// </summary>
        private void bt_About_Click(object sender, RoutedEventArgs e)
        {
            if (!info.bInfo)
            {
                info.Show();
                info.bInfo = true;
                info.Topmost = true;
            }
            else
            {
                info.Hide();
                info.bInfo = false;
            }
        }

        private void bt_Minimun_Click(object sender, RoutedEventArgs e)
        {
            // Minimizing is how the window goes to the tray: Window_StateChanged hides it and its
            // child windows.
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        private void bt_Close_Click(object sender, RoutedEventArgs e)
        {
            // Same teardown as the tray Exit item: dispose the icon, close each child window, then
            // close this window.
            if (notifyIcon != null)
                notifyIcon.Dispose();

            this.info.Close();
            this.setting.Close();
            this.Msg.Close();
            this.window_VR_System_Alert.Close();
            this.window_CloseAPP.Close();

            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Sizing runs before the error check, so the window is placed even when it is about to
            // close.
            DisplayChangeUpdateUISize();

            // Shows the message for the matching startup error code, then tears everything down. A
            // code not listed here closes the window without a message. The language error uses a
            // literal string, presumably because the language resources are what failed to load.
            if (App.iStartupError != App.ErrorCode.PELRAVEL_ERR_NOTHING)
            {
                if (App.iStartupError == App.ErrorCode.PELRAVEL_ERR_LANG_NOT_FIND)
                    MessageBox.Show("The language resource not find.", App.sAppTitleName, MessageBoxButton.OK, MessageBoxImage.Error);
                else if (App.iStartupError == App.ErrorCode.PELRAVEL_ERR_RESOURCE_NOT_FIND)
                    MessageBox.Show(this.FindResource("Str_msg_Resource_not_find").ToString(), App.sAppTitleName, MessageBoxButton.OK, MessageBoxImage.Error);
                else if (App.iStartupError == App.ErrorCode.PELRAVEL_ERR_SCREEN_RESOLUTION_NOT_SUPPORT)
                    MessageBox.Show(this.FindResource("Str_msg_Screen_resolution_not_support").ToString(), App.sAppTitleName, MessageBoxButton.OK, MessageBoxImage.Error);
                else if (App.iStartupError == App.ErrorCode.PELRAVEL_ERR_OS_NOT_SUPPORT)
                    MessageBox.Show(this.FindResource("Str_msg_OS_not_support").ToString(), App.sAppTitleName, MessageBoxButton.OK, MessageBoxImage.Error);
                else if (App.iStartupError == App.ErrorCode.PELRAVEL_ERR_API_NOT_SUPPORT)
                    MessageBox.Show(this.FindResource("Str_msg_API_not_support").ToString(), App.sAppTitleName, MessageBoxButton.OK, MessageBoxImage.Error);
                else if (App.iStartupError == App.ErrorCode.PELRAVEL_ERR_API_NOT_COMPATIBLE)
                    MessageBox.Show(this.FindResource("Str_msg_API_not_compatible").ToString(), App.sAppTitleName, MessageBoxButton.OK, MessageBoxImage.Error);
                else if (App.iStartupError == App.ErrorCode.PELRAVEL_ERR_API_NOT_FIND)
                    MessageBox.Show(this.FindResource("Str_msg_API_not_find").ToString(), App.sAppTitleName, MessageBoxButton.OK, MessageBoxImage.Error);
                else if (App.iStartupError == App.ErrorCode.PELRAVEL_ERR_PLATFORM_NOT_SUPPORT)
                    MessageBox.Show(this.FindResource("Str_msg_Platform_not_support").ToString(), App.sAppTitleName, MessageBoxButton.OK, MessageBoxImage.Error);
                else if (App.iStartupError == App.ErrorCode.PELRAVEL_ERR_UNKNOWN_OS)
                    MessageBox.Show(this.FindResource("Str_msg_Unknown_OS").ToString(), App.sAppTitleName, MessageBoxButton.OK, MessageBoxImage.Error);

                //close App
                if (notifyIcon != null)
                    notifyIcon.Dispose();

                this.info.Close();
                this.setting.Close();
                this.Msg.Close();
                this.window_VR_System_Alert.Close();
                this.window_CloseAPP.Close();

                this.Close();


            }
            else
            {
                // A mini-mode start begins minimized, which sends the window to the tray through
                // Window_StateChanged. The flag is cleared so that this happens only once.
                if (App.bMiniMode)
                {
                    this.WindowState = System.Windows.WindowState.Minimized;
                    App.bMiniMode = false;

                }


                // The chart is attached only after a successful start.
                this.Canvas_Main.Children.Add(CornersViewLayout);
            }

        }

        private void Window_Activated(object sender, EventArgs e)
        {
            // Every activation calls Show, then selects the mode button that matches
            // TriggerMode.Optimize. Checking that button runs its Checked handler, which reapplies
            // that mode's settings to App.ActiveXObj.
            this.Show();

            // Activated comes before Loaded: after a startup error ActiveXObj is null and
            // Window_Loaded shows the message.
            if (bInit)
            {
                if (App.ActiveXObj.TriggerMode.Optimize)
                {
                    this.bt_X_Boost.IsChecked = true;
                }
                else
                {
                    this.bt_USB_Speed_Up.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Minimizing stops the poll and hides this window and any open child windows. Restoring
        /// restarts the poll only when trigger mode is off, and reshows the child windows whose
        /// flags are set, on top.
        /// </summary>
        private void Window_StateChanged(object sender, EventArgs e)
        {
            if (this.WindowState == System.Windows.WindowState.Minimized)
            {
                AppTimer.Enabled = false;

                this.Hide();

                if (info.bInfo)
                {
                    info.Hide();
                }

                if (setting.bSetting)
                {
                    setting.Hide();
                }

                if (Msg.bMsg)
                {
                    Msg.Hide();
                }
            }
            else
            {
                // Without this guard, restoring in trigger mode would poll the drives although the
                // list is hidden.
                if (!App.ActiveXObj.TriggerMode.Optimize)
                {
                    AppTimer.Enabled = true;
                }
                else
                {
                    AppTimer.Enabled = false;
                }

                this.Show();

                if (info.bInfo)
                {
                    info.Show();
                    info.Topmost = true;
                }

                if (setting.bSetting)
                {
                    setting.Show();
                    setting.Topmost = true;
                }

                if (Msg.bMsg)
                {
                    Msg.Show();
                    Msg.Topmost = true;
                }
            }
        }

        /// <summary>
        /// Toggles the settings window and keeps setting.bSetting in step with it, as
        /// bt_About_Click does for info.
        /// </summary>
        private void bt_Set_Click(object sender, RoutedEventArgs e)
        {
            if (!setting.bSetting)
            {
                setting.Show();
                setting.bSetting = true;
                setting.Topmost = true;
            }
            else
            {
                setting.Hide();
                setting.bSetting = false;
            }
        }

        /// <summary>
        /// Recomputes scaled sizes and positions after App.GetResolutionAndDpi refreshes
        /// App.dScaling and App.dDPI. It runs on load and on every display-settings change. The
        /// main window is put at the bottom-right of the primary screen: its right edge meets the
        /// screen width, and its bottom meets the working-area height, each divided by App.dDPI.
        /// Example: a width of 1920 and App.dDPI of 1.25 give 1536; a view width of 400 then gives
        /// Left = 1136.
        /// </summary>
        private void DisplayChangeUpdateUISize()
        {
            //sync DPI
            App.GetResolutionAndDpi(this);

            //mainwindow size
            this.MainViewBox.Width = App.MainWindowViewSize.Width * App.dScaling;
            this.MainViewBox.Height = App.MainWindowViewSize.Height * App.dScaling;

            //mainwindow location
            this.Left = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / App.dDPI - this.MainViewBox.Width;

            this.Top = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height / App.dDPI - this.MainViewBox.Height;

            //info size
            this.info.InfoViewBox.Width = App.InfoWindowViewSize.Width * App.dScaling;
            this.info.InfoViewBox.Height = App.InfoWindowViewSize.Height * App.dScaling;

            //info location
            this.info.Left = this.Left + (this.MainViewBox.Width - this.info.InfoViewBox.Width) / 2;
            this.info.Top = this.Top + (this.MainViewBox.Height - this.info.InfoViewBox.Height) / 2;

            //setting size
            this.setting.SettingViewBox.Width = App.SettingWindowViewSize.Width * App.dScaling;
            this.setting.SettingViewBox.Height = App.SettingWindowViewSize.Height * App.dScaling;

            //setting location
            this.setting.Left = this.Left + (this.MainViewBox.Width - this.setting.SettingViewBox.Width) / 2;

            this.setting.Top = this.Top + (this.MainViewBox.Height - this.setting.SettingViewBox.Height) / 2;

            //VR System Alert
            this.window_VR_System_Alert.VR_System_Alert_ViewBox.Width = App.VRAlertWindowViewSize.Width * App.dScaling;
            this.window_VR_System_Alert.VR_System_Alert_ViewBox.Height = App.VRAlertWindowViewSize.Height * App.dScaling;

            this.window_VR_System_Alert.Left = this.Left + (this.MainViewBox.Width - this.window_VR_System_Alert.VR_System_Alert_ViewBox.Width) / 2;
            this.window_VR_System_Alert.Top = this.Top + (this.MainViewBox.Height - this.window_VR_System_Alert.VR_System_Alert_ViewBox.Height) / 2;

            //Close Application
            this.window_CloseAPP.CloseApplicationViewBox.Width = App.CloseAPPWindowViewSize.Width * App.dScaling;
            this.window_CloseAPP.CloseApplicationViewBox.Height = App.CloseAPPWindowViewSize.Height * App.dScaling;

            this.window_CloseAPP.Left = this.Left + (this.MainViewBox.Width - this.window_CloseAPP.CloseApplicationViewBox.Width) / 2;
            this.window_CloseAPP.Top = this.Top + (this.MainViewBox.Height - this.window_CloseAPP.CloseApplicationViewBox.Height) / 2;
        }

        /// <summary>
        /// Each feature checkbox follows the same pattern: request the change, read the flag back,
        /// and on a mismatch warn and revert the box. Reverting IsChecked raises the opposite
        /// handler, which sends the opposite request and reads the flag again.
        /// </summary>
        private void ch_USB_Speed_Up_Control_Checked(object sender, RoutedEventArgs e)
        {
            if (bInit)
            {
                App.ActiveXObj.USB.SetOptimize(true);

                if (!App.ActiveXObj.USB.Optimize)
                {
                    //enable failed, show alert message
                    MessageBox.Show(this.FindResource("Str_msg_usb_speed_up_enable_failed").ToString(), App.sAppTitleName, MessageBoxButton.OK, MessageBoxImage.Exclamation);

                    //move back control positon without click event
                    ch_USB_Speed_Up_Control.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Mirror of the Checked handler: it asks to disable USB optimization and re-checks the box
        /// if the flag is still set.
        /// </summary>
        private void ch_USB_Speed_Up_Control_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bInit)
            {
                App.ActiveXObj.USB.SetOptimize(false);

                if (App.ActiveXObj.USB.Optimize)
                {
                    //disable failed, show alert message
                    MessageBox.Show(this.FindResource("Str_msg_usb_speed_up_disable_failed").ToString(), App.sAppTitleName, MessageBoxButton.OK, MessageBoxImage.Exclamation);

                    //move back control positon without click event
                    ch_USB_Speed_Up_Control.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Same request, read back and revert pattern, applied to DISK.SetOptimize and
        /// DISK.Optimize.
        /// </summary>
        private void ch_STORAGE_Speed_Up_Control_Checked(object sender, RoutedEventArgs e)
        {
            if (bInit)
            {
                App.ActiveXObj.DISK.SetOptimize(true);

                if (!App.ActiveXObj.DISK.Optimize)
                {
                    //enable failed, show alert message
                    MessageBox.Show(this.FindResource("Str_msg_storage_speed_up_enable_failed").ToString(), App.sAppTitleName, MessageBoxButton.OK, MessageBoxImage.Exclamation);

                    //move back control positon without click event
                    ch_STORAGE_Speed_Up_Control.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Mirror of the storage Checked handler for disabling.
        /// </summary>
        private void ch_STORAGE_Speed_Up_Control_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bInit)
            {
                App.ActiveXObj.DISK.SetOptimize(false);

                if (App.ActiveXObj.DISK.Optimize)
                {
                    //disable failed, show alert message
                    MessageBox.Show(this.FindResource("Str_msg_storage_speed_up_disable_failed").ToString(), App.sAppTitleName, MessageBoxButton.OK, MessageBoxImage.Exclamation);

                    //move back control positon without click event
                    ch_STORAGE_Speed_Up_Control.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// The support check passes only if CPUVRSupport, MBOCSupport and VGAVRSupport are all true
        /// and MemorySize is at least 4; otherwise the alert is shown modally. App.bVR_Continue is
        /// read after that, so when the check fails the dialog's outcome decides. Example: all
        /// three flags true and MemorySize 8 skip the alert. On continue, the close-app tip is
        /// shown modally, VR mode is enabled, and the GIF overlay stays up until MaskTimer fires
        /// two seconds later.
        /// </summary>
        private void ch_VR_Ready_Control_Checked(object sender, RoutedEventArgs e)
        {
            if (bInit)
            {
                if (App.ActiveXObj.GAMINGAPP.CPUVRSupport == true && App.ActiveXObj.GAMINGAPP.MBOCSupport == true && App.ActiveXObj.GAMINGAPP.VGAVRSupport == true && App.ActiveXObj.GAMINGAPP.MemorySize >= 4)
                {
                    App.bVR_Continue = true;
                }
                else
                {
                    window_VR_System_Alert.ShowDialog();
                }

                if (App.bVR_Continue)
                {
                    //show tip before optimize
                    window_CloseAPP.ShowDialog();

                    //optimize
                    App.ActiveXObj.GAMINGAPP.SetVRMode(true);

                    // GIF test
                    _CGIFParse.Start();
                    MaskGrid.Visibility = Visibility.Visible;
                    MaskTimer.Enabled = true;
                }
                else
                {
                    // Unchecking raises ch_VR_Ready_Control_Unchecked, which turns VR mode off
                    // through App.ActiveXObj.
                    ch_VR_Ready_Control.IsChecked = false;
                }

            }
        }

        /// <summary>
        /// Unlike the other Unchecked handlers, this one has no bInit check: it always clears
        /// App.bVR_Continue and sends SetVRMode(false).
        /// </summary>
        private void ch_VR_Ready_Control_Unchecked(object sender, RoutedEventArgs e)
        {
            if (App.bVR_Continue)
            {
                App.bVR_Continue = false;
            }

            App.ActiveXObj.GAMINGAPP.SetVRMode(false);
        }

        /// <summary>
        /// Same request, read back and revert pattern, applied to DISK.SetOptaneDisk and
        /// DISK.OptaneDisk.
        /// </summary>
        private void ch_Optane_Boost_Control_Checked(object sender, RoutedEventArgs e)
        {
            if (bInit)
            {
                App.ActiveXObj.DISK.SetOptaneDisk(true);

                if (!App.ActiveXObj.DISK.OptaneDisk)
                {
                    //enable failed, show alert message
                    MessageBox.Show(this.FindResource("Str_msg_Optane_Boost_enable_failed").ToString(), App.sAppTitleName, MessageBoxButton.OK, MessageBoxImage.Exclamation);

                    //move back control positon without click event
                    ch_Optane_Boost_Control.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Mirror of the ch_Optane_Boost_Control Checked handler for disabling.
        /// </summary>
        private void ch_Optane_Boost_Control_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bInit)
            {
                App.ActiveXObj.DISK.SetOptaneDisk(false);

                if (App.ActiveXObj.DISK.OptaneDisk)
                {
                    //disable failed, show alert message
                    MessageBox.Show(this.FindResource("Str_msg_Optane_Boost_disable_failed").ToString(), App.sAppTitleName, MessageBoxButton.OK, MessageBoxImage.Exclamation);

                    //move back control positon without click event
                    ch_Optane_Boost_Control.IsChecked = true;
                }
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // The same teardown runs here as well, so closing the main window by any route also
            // closes every child window.
            if (notifyIcon != null)
                notifyIcon.Dispose();

            this.info.Close();
            this.setting.Close();
            this.Msg.Close();
            this.window_VR_System_Alert.Close();
            this.window_CloseAPP.Close();

            this.Close();
        }

        /// <summary>
        /// Entering trigger mode stops the poll, turns off each speed-up feature, and enables
        /// trigger mode. It then checks the preset button that matches TriMode, and that button's
        /// handler sets the chart and sends the same mode back. If TriMode matches none of the six
        /// presets, no preset button is checked here.
        /// </summary>
        private void bt_X_Boost_Checked(object sender, RoutedEventArgs e)
        {
            this.Cv_XBoost_Group.Visibility = Visibility.Visible;
            this.Cv_USB_Speed_Up_Group.Visibility = Visibility.Hidden;

            if (bInit)
            {
                AppTimer.Enabled = false;
                //disable speed-up features
                App.ActiveXObj.USB.SetOptimize(false);
                App.ActiveXObj.DISK.SetOptimize(false);
                App.ActiveXObj.DISK.SetOptaneDisk(false);
                App.ActiveXObj.GAMINGAPP.SetVRMode(false);

                App.ActiveXObj.TriggerMode.SetOptimize(true);

                //set trigger mode selected
                if (App.ActiveXObj.TriggerMode.TriMode == MicroStar.OverClock.ActiveX.method.XTriggerMode.TriggerModeType.TriggerModType_Gaming)
                {
                    this.bt_Gaming.IsChecked = true;
                }
                else if (App.ActiveXObj.TriggerMode.TriMode == MicroStar.OverClock.ActiveX.method.XTriggerMode.TriggerModeType.TriggerModType_Office)
                {
                    this.bt_Office.IsChecked = true;
                }
                else if (App.ActiveXObj.TriggerMode.TriMode == MicroStar.OverClock.ActiveX.method.XTriggerMode.TriggerModeType.TriggerModType_HomeTheater)
                {
                    this.bt_Home_Theater.IsChecked = true;
                }
                else if (App.ActiveXObj.TriggerMode.TriMode == MicroStar.OverClock.ActiveX.method.XTriggerMode.TriggerModeType.TriggerModType_FileTransfer)
                {
                    this.bt_File_Transfer.IsChecked = true;
                }
                else if (App.ActiveXObj.TriggerMode.TriMode == MicroStar.OverClock.ActiveX.method.XTriggerMode.TriggerModeType.TriggerModType_VideoEditing)
                {
                    this.bt_Video_Editing.IsChecked = true;
                }
                else if (App.ActiveXObj.TriggerMode.TriMode == MicroStar.OverClock.ActiveX.method.XTriggerMode.TriggerModeType.TriggerModType_Autoset)
                {
                    this.bt_Customize.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Entering speed-up mode restarts the poll, turns trigger mode off, and then pushes each
        /// checkbox's current state to App.ActiveXObj, so the features come back as the boxes show
        /// them.
        /// </summary>
        private void bt_USB_Speed_Up_Checked(object sender, RoutedEventArgs e)
        {
            this.Cv_XBoost_Group.Visibility = Visibility.Hidden;
            this.Cv_USB_Speed_Up_Group.Visibility = Visibility.Visible;

            if (bInit)
            {
                AppTimer.Enabled = true;

                //set trigger mode disable
                App.ActiveXObj.TriggerMode.SetOptimize(false);

                //enable monitor (will cost a little cpu usage)
                if (!App.ActiveXObj.SYSTEM.Monitor)
                {
                    App.ActiveXObj.SYSTEM.SetMonitor(true);
                }

                if (ch_USB_Speed_Up_Control.IsChecked.Value)
                {
                    App.ActiveXObj.USB.SetOptimize(true);
                }
                else
                {
                    App.ActiveXObj.USB.SetOptimize(false);
                }

                if (ch_STORAGE_Speed_Up_Control.IsChecked.Value)
                {
                    App.ActiveXObj.DISK.SetOptimize(true);
                }
                else
                {
                    App.ActiveXObj.DISK.SetOptimize(false);
                }

                if (ch_VR_Ready_Control.IsChecked.Value)
                {
                    App.ActiveXObj.GAMINGAPP.SetVRMode(true);
                }
                else
                {
                    App.ActiveXObj.GAMINGAPP.SetVRMode(false);
                }

                if (ch_Optane_Boost_Control.IsChecked.Value)
                {
                    App.ActiveXObj.DISK.SetOptaneDisk(true);
                }
                else
                {
                    App.ActiveXObj.DISK.SetOptaneDisk(false);
                }
            }
        }


        private void bt_Gaming_Checked(object sender, RoutedEventArgs e)
        {
            // Each preset handler follows the same pattern: set five chart levels, uncheck the
            // other five presets, and send its mode to App.ActiveXObj. Each unchecked preset runs
            // its Unchecked handler, but that handler finds this button checked and does nothing.
            CornersViewLayout.ArrayLevels = new float[] { 0.9f, 0.9f, 0.9f, 0.9f, 0.9f };

            this.bt_Office.IsChecked = false;
            this.bt_Home_Theater.IsChecked = false;
            this.bt_File_Transfer.IsChecked = false;
            this.bt_Video_Editing.IsChecked = false;
            this.bt_Customize.IsChecked = false;

            if (bInit)
            {
                App.ActiveXObj.TriggerMode.SetTriggerMode(MicroStar.OverClock.ActiveX.method.XTriggerMode.TriggerModeType.TriggerModType_Gaming);
            }
        }

        private void bt_Office_Checked(object sender, RoutedEventArgs e)
        {
            // Office preset levels: four at 1, with the fourth level lowered to 0.75.
            CornersViewLayout.ArrayLevels = new float[] { 1, 1, 1, 0.75f, 1 };

            this.bt_Gaming.IsChecked = false;
            this.bt_Home_Theater.IsChecked = false;
            this.bt_File_Transfer.IsChecked = false;
            this.bt_Video_Editing.IsChecked = false;
            this.bt_Customize.IsChecked = false;

            if (bInit)
            {
                App.ActiveXObj.TriggerMode.SetTriggerMode(MicroStar.OverClock.ActiveX.method.XTriggerMode.TriggerModeType.TriggerModType_Office);
            }
        }

        private void bt_Home_Theater_Checked(object sender, RoutedEventArgs e)
        {
            // Home Theater preset: the fourth level is the only one at 1; the rest are 0.75.
            CornersViewLayout.ArrayLevels = new float[] { 0.75f, 0.75f, 0.75f, 1, 0.75f };

            this.bt_Gaming.IsChecked = false;
            this.bt_Office.IsChecked = false;
            this.bt_File_Transfer.IsChecked = false;
            this.bt_Video_Editing.IsChecked = false;
            this.bt_Customize.IsChecked = false;

            if (bInit)
            {
                App.ActiveXObj.TriggerMode.SetTriggerMode(MicroStar.OverClock.ActiveX.method.XTriggerMode.TriggerModeType.TriggerModType_HomeTheater);
            }
        }

        private void bt_File_Transfer_Checked(object sender, RoutedEventArgs e)
        {
            // File Transfer preset: the third level is the only one at 1.
            CornersViewLayout.ArrayLevels = new float[] { 0.8f, 0.8f, 1, 0.8f, 0.75f };

            this.bt_Gaming.IsChecked = false;
            this.bt_Office.IsChecked = false;
            this.bt_Home_Theater.IsChecked = false;
            this.bt_Video_Editing.IsChecked = false;
            this.bt_Customize.IsChecked = false;

            if (bInit)
            {
                App.ActiveXObj.TriggerMode.SetTriggerMode(MicroStar.OverClock.ActiveX.method.XTriggerMode.TriggerModeType.TriggerModType_FileTransfer);
            }
        }

        private void bt_Video_Editing_Checked(object sender, RoutedEventArgs e)
        {
            // Video Editing preset: like Office, except that the fourth level is 0.85.
            CornersViewLayout.ArrayLevels = new float[] { 1, 1, 1, 0.85f, 1 };

            this.bt_Gaming.IsChecked = false;
            this.bt_Office.IsChecked = false;
            this.bt_Home_Theater.IsChecked = false;
            this.bt_File_Transfer.IsChecked = false;
            this.bt_Customize.IsChecked = false;

            if (bInit)
            {
                App.ActiveXObj.TriggerMode.SetTriggerMode(MicroStar.OverClock.ActiveX.method.XTriggerMode.TriggerModeType.TriggerModType_VideoEditing);
            }
        }

        private void bt_Customize_Checked(object sender, RoutedEventArgs e)
        {
            // The Customize preset sends the Autoset trigger mode and sets all five levels to 0.5.
            CornersViewLayout.ArrayLevels = new float[] { 0.5f, 0.5f, 0.5f, 0.5f, 0.5f };

            this.bt_Gaming.IsChecked = false;
            this.bt_Office.IsChecked = false;
            this.bt_Home_Theater.IsChecked = false;
            this.bt_File_Transfer.IsChecked = false;
            this.bt_Video_Editing.IsChecked = false;

            if (bInit)
            {
                App.ActiveXObj.TriggerMode.SetTriggerMode(MicroStar.OverClock.ActiveX.method.XTriggerMode.TriggerModeType.TriggerModType_Autoset);
            }
        }

        /// <summary>
        /// Fallback that keeps one preset selected: when a preset is cleared and all the others are
        /// already clear, Customize is checked, which runs its handler and switches to Autoset.
        /// </summary>
        private void bt_Gaming_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.bt_Office.IsChecked == false
                && this.bt_Home_Theater.IsChecked == false
                && this.bt_File_Transfer.IsChecked == false
                && this.bt_Video_Editing.IsChecked == false
                && this.bt_Customize.IsChecked == false)
            {
                this.bt_Customize.IsChecked = true;
            }
        }

        private void bt_Office_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.bt_Gaming.IsChecked == false
                && this.bt_Home_Theater.IsChecked == false
                && this.bt_File_Transfer.IsChecked == false
                && this.bt_Video_Editing.IsChecked == false
                && this.bt_Customize.IsChecked == false)
            {
                this.bt_Customize.IsChecked = true;
            }
        }

        private void bt_Home_Theater_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.bt_Gaming.IsChecked == false
                && this.bt_Office.IsChecked == false
                && this.bt_File_Transfer.IsChecked == false
                && this.bt_Video_Editing.IsChecked == false
                && this.bt_Customize.IsChecked == false)
            {
                this.bt_Customize.IsChecked = true;
            }
        }

        private void bt_File_Transfer_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.bt_Gaming.IsChecked == false
                && this.bt_Office.IsChecked == false
                && this.bt_Home_Theater.IsChecked == false
                && this.bt_Video_Editing.IsChecked == false
                && this.bt_Customize.IsChecked == false)
            {
                this.bt_Customize.IsChecked = true;
            }
        }

        private void bt_Video_Editing_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.bt_Gaming.IsChecked == false
                && this.bt_Office.IsChecked == false
                && this.bt_Home_Theater.IsChecked == false
                && this.bt_File_Transfer.IsChecked == false
                && this.bt_Customize.IsChecked == false)
            {
                this.bt_Customize.IsChecked = true;
            }
        }

        /// <summary>
        /// When Customize is cleared with no other preset checked, it is checked again, so it stays
        /// selected until another preset replaces it.
        /// </summary>
        private void bt_Customize_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.bt_Gaming.IsChecked == false
                && this.bt_Office.IsChecked == false
                && this.bt_Home_Theater.IsChecked == false
                && this.bt_File_Transfer.IsChecked == false
                && this.bt_Video_Editing.IsChecked == false)
            {
                this.bt_Customize.IsChecked = true;
            }
        }
    }
}
