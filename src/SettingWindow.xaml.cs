using System.Windows;
using System.Windows.Input;

namespace X_Boost
{
    /// <summary>
    /// Interaction logic for SettingWindow.xaml
    /// </summary>
    public partial class SettingWindow : Window
    {
        public bool bSetting = false;
        public SettingWindow()
        {
            InitializeComponent();
            this.Title = App.sAppTitleName;
        }

        private void bt_SettingClose_Click(object sender, RoutedEventArgs e)
        {
            bSetting = false;
            // Hidden rather than closed, so that bt_Set_Click can show it again.
            Hide();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
