using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace X_Boost
{
    /// <summary>
    /// Interaction logic for Window_CloseAPP.xaml
    /// </summary>
    public partial class Window_CloseAPP : Window
    {
        public Window_CloseAPP()
        {
            InitializeComponent();
            this.Title = App.sAppTitleName;
        }

        /// <summary>
        /// Lists, each time the window shows, the running programs that have a main window,
        /// leaving out this one.
        /// </summary>
        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!IsVisible)
            {
                return;
            }

            Sp_CloseAPP_Childs.Children.Clear();
            int iCurrentID = Process.GetCurrentProcess().Id;
            foreach (Process process in Process.GetProcesses())
            {
                if (process.Id == iCurrentID || process.MainWindowHandle == IntPtr.Zero)
                {
                    continue;
                }

                UserControl_Application _UserControl_Application = new UserControl_Application();
                _UserControl_Application.iAppID = process.Id;
                _UserControl_Application.TextBlock_APP_Name.Text = process.MainWindowTitle;
                _UserControl_Application.Height = 24;
                // The module of an elevated or 64-bit program may not be readable: it stays
                // without an icon.
                try
                {
                    using (System.Drawing.Icon icon = System.Drawing.Icon.ExtractAssociatedIcon(process.MainModule.FileName))
                    {
                        _UserControl_Application.Canvas_App_Icon.Background = new ImageBrush(Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions()));
                    }
                }
                catch (Exception)
                { }
                Sp_CloseAPP_Childs.Children.Add(_UserControl_Application);
            }
        }

        /// <summary>
        /// Asks each ticked program to close its main window; a program that has ended meanwhile
        /// is passed over.
        /// </summary>
        private void bt_CloseAPP_OK_Click(object sender, RoutedEventArgs e)
        {
            foreach (UserControl_Application _UserControl_Application in Sp_CloseAPP_Childs.Children)
            {
                if (_UserControl_Application.CheckBox_APP.IsChecked == true)
                {
                    try
                    {
                        Process.GetProcessById(_UserControl_Application.iAppID).CloseMainWindow();
                    }
                    catch (Exception)
                    { }
                }
            }
            Hide();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
