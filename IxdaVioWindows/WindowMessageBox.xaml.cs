using System.Windows;

namespace IxdaVio.Windows
{
    /// <summary>
    /// The panels' message dialog: a title, a text and a button that closes it.
    /// </summary>
    public partial class WindowMessageBox : Window
    {
        public WindowMessageBox()
        {
            InitializeComponent();
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
