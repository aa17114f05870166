/*
 * Builds the message window from its XAML layout and gives it the application's shared title.
 */
using System.Windows;

namespace X_Boost
{
    /// <summary>
    /// Interaction logic for MsgWindow.xaml
    /// </summary>
    public partial class MsgWindow : Window
    {
        public bool bMsg = false;
        public MsgWindow()
        {
            InitializeComponent();
            this.Title = App.sAppTitleName;
        }
    }
}
