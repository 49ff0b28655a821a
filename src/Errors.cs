/*
 * Shows an error message box with an OK button and error icon; the one-argument form uses the
 * standard error caption.
 */
using System.Windows;
using Summonizer.Config;

namespace Summonizer
{
    static class Errors
    {
        public static void ErrorMessage(string message)
        {
            ErrorMessage(message, Constants.Text_Error);
        }

        public static void ErrorMessage(string message, string caption)
        {
            MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
