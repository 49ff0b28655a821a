// Stand-in for the outside FolderBrowserDialogEx, which no registry serves: hands on to System.Windows.Forms.FolderBrowserDialog; ShowEditBox, NewStyle and ShowFullPathInEditBox have no equivalent there and are only kept.
using System;
using System.Windows.Forms;

namespace Summonizer.Dialog
{
    public class FolderBrowserDialogEx
    {
        public string Description { get; set; }
        public bool ShowNewFolderButton { get; set; }
        public bool ShowEditBox { get; set; }
        public bool NewStyle { get; set; }
        public string SelectedPath { get; set; }
        public bool ShowFullPathInEditBox { get; set; }
        public Environment.SpecialFolder RootFolder { get; set; }

        public DialogResult ShowDialog()
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = Description;
                dialog.ShowNewFolderButton = ShowNewFolderButton;
                dialog.RootFolder = RootFolder;
                dialog.SelectedPath = SelectedPath;

                DialogResult result = dialog.ShowDialog();
                SelectedPath = dialog.SelectedPath;
                return result;
            }
        }
    }
}
