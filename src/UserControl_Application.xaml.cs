/*
 * WPF user control code-behind whose constructor loads the XAML layout and which exposes one
 * public integer field to other code.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
namespace X_Boost
{
    /// <summary>
    /// UserControl_Application.xaml 的交互逻辑
    /// </summary>
    public partial class UserControl_Application : UserControl
    {
        /// <summary>
        /// Public mutable field that stays 0 until a caller assigns it.
        /// </summary>
        public int iAppID = 0;
        public UserControl_Application()
        {
            InitializeComponent();
        }

    }
}
