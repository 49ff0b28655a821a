/*
 * Code-behind of a help window whose only logic is a button handler that closes it.
 */
using System.Windows;

namespace Summonizer.Dialog
{
    /// <summary>
    /// Interaction logic for HelpDialog.xaml
    /// </summary>
    public partial class HelpDialog
    {
        public HelpDialog()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
