using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace X_Boost
{
    /// <summary>
    /// InfoWindow.xaml 的互動邏輯
    /// </summary>
    public partial class InfoWindow : Window
    {
        public string sTitle = App.sAppTitleName;
        public bool bInfo = false;
        public InfoWindow()
        {
            InitializeComponent();
            this.Title = App.sAppTitleName;
            // Every case-sensitive "PELRAVEL" is removed, then the text is trimmed, e.g. "PELRAVEL
            // Foo" gives "Foo Information".
            tk_Information.Inlines.Add(new Run(App.sAppTitleName.Replace("PELRAVEL","").Trim() + " Information"));
            tk_Information.Inlines.Add(new LineBreak());
            tk_Information.Inlines.Add(new LineBreak());
            tk_Information.Inlines.Add(new Run("Version  " + App.sAppVersion));
            tk_Information.Inlines.Add(new LineBreak());
            tk_Information.Inlines.Add(new Run("Copyright © 2016 Example Devices Inc."));
            tk_Information.Inlines.Add(new LineBreak());
            tk_Information.Inlines.Add(new Run("All Rights Reserved."));
        }

        private void bt_Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Opens the URL through the shell's default handler. Failures are ignored, so the
            // click then does nothing.
            try
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("http://www.vendor.example/"));
            }
            catch (Exception ex)
            {
            }
        }

        private void bt_InfoClose_Click(object sender, RoutedEventArgs e)
        {
            bInfo = false;
            // Hidden rather than closed, because a closed WPF window cannot be shown again.
            Hide();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove requires the left button to be down, which this event guarantees.
            this.DragMove();
        }
    }
}
