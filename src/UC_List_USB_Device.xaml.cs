/*
 * WPF user control code-behind whose constructor only loads the layout declared in its XAML; it
 * holds no other logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
namespace X_Boost
{
    /// <summary>
    /// UC_List_USB_Device.xaml 的交互逻辑
    /// </summary>
    public partial class UC_List_USB_Device : UserControl
    {
        public UC_List_USB_Device()
        {
            InitializeComponent();
        }
    }
}
