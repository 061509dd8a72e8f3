/*
 * Shows the signed-in account's name, group, traffic in GB and next due date from the shared
 * static Auth state once the control loads, and opens the cart page when the buy button is
 * clicked.
 */
using IxdaVio.Models;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace IxdaVio.Windows
{
    /// <summary>
    /// WindowCenter.xaml 的交互逻辑
    /// </summary>
    public partial class WindowCenter : UserControl
    {
        public WindowCenter()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Fields are filled only on Loaded, so later changes to Auth do not show until the control
        /// loads again.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Auth.user must be set before this control loads, or reading Name throws.
            tbUser.Text = Auth.user.Name;
            tbGroup.Text = Auth.Group;
            tbTraffic.Text = Auth.UserTraffic + " GB";
            tbNextDueDate.Text = Auth.NextDueDate;
        }
        private void BtnBuy_Click(object sender, RoutedEventArgs e)
        {
            // The cart address is passed straight to Process.Start.
            Process.Start("www.vendor.example/u/cart.php");
        }
    }
}
