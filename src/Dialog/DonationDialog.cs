/*
 * Windows Forms dialog with a Close button and a Donate button that opens a donation link through
 * the shell.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Summonizer.Config;

namespace Summonizer.Dialog
{
    public partial class DonationDialog : Form
    {
        public DonationDialog()
        {
            InitializeComponent();    
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void btClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btDonate_Click(object sender, EventArgs e)
        {
            // Any failure to start the link is swallowed, so the dialog simply stays open with no
            // message.
            try
            {
                Process.Start("https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&hosted_button_id=YOUR_BUTTON_ID");
            }
            catch (Exception)
            {
            }
        }
    }
}
