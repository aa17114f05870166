using System.Windows;
using System.Windows.Input;

namespace X_Boost
{
    /// <summary>
    /// Interaction logic for Window_VR_System_Alert.xaml
    /// </summary>
    public partial class Window_VR_System_Alert : Window
    {
        public Window_VR_System_Alert()
        {
            InitializeComponent();
            this.Title = App.sAppTitleName;
        }

        /// <summary>
        /// Hide ends ShowDialog and keeps the window, so it can be shown again.
        /// </summary>
        private void bt_VR_Continue_Click(object sender, RoutedEventArgs e)
        {
            App.bVR_Continue = true;
            Hide();
        }

        private void bt_VR_Cancel_Click(object sender, RoutedEventArgs e)
        {
            App.bVR_Continue = false;
            Hide();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
