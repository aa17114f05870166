using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Diagnostics;

namespace X_Boost
{
    /// <summary>
    /// Interaction logic for InfoWindow.xaml
    /// </summary>
    public partial class InfoWindow : Window
    {
        public string sTitle = App.sAppTitleName;
        public bool bInfo = false;
        public InfoWindow()
        {
            InitializeComponent();
            this.Title = App.sAppTitleName;

            // Strips "PELRAVEL" from the title and trims it, so a title of "PELRAVEL X" shows as
            // "X Information".
            tk_Information.Inlines.Add(new Run(App.sAppTitleName.Replace("PELRAVEL", "").Trim() + " Information"));
            tk_Information.Inlines.Add(new LineBreak());
            tk_Information.Inlines.Add(new LineBreak());
            tk_Information.Inlines.Add(new Run("Version  " + App.sAppVersion));
            tk_Information.Inlines.Add(new LineBreak());
            tk_Information.Inlines.Add(new Run("Copyright © 2016 Vendor Hardware Corp."));
            tk_Information.Inlines.Add(new LineBreak());
            tk_Information.Inlines.Add(new Run("All Rights Reserved."));
        }

        private void bt_Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any failure to start the browser is swallowed, so the click then does nothing
                // visible.
                Process.Start(new ProcessStartInfo(@"http://www.vendor.example/"));
            }
            catch (Exception)
            { }
        }

        private void bt_InfoClose_Click(object sender, RoutedEventArgs e)
        {
            // Clears the public flag before hiding, so code reading it sees the window as
            // dismissed.
            bInfo = false;
            Hide();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which this handler's event ensures.
            DragMove();
        }
    }
}
