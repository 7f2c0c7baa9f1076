/*
 * Shows a single text message in a draggable dialog whose close button returns false and whose OK
 * button returns true. HideButtons hides only the OK button, leaving close as the way out.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PhotoBooster
{
    public partial class wndMessage : Window
    {
        public wndMessage(String message)
        {
            this.InitializeComponent();
            this.txtMessage.Text = message;
        }

        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void btnClose_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // As in the OK handler, setting DialogResult fails outside ShowDialog, so the
                // window is closed directly.
                this.DialogResult = false;
            }
            catch
            {
                this.Close();
            }
        } // End of method.

        private void btnAboutOK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                this.DialogResult = true;
            }
            catch
            {
                this.Close();
            }
        } // End of method.

        public void HideButtons()
        {
            this.btnAboutOK.Visibility = System.Windows.Visibility.Hidden;
        } // End of method.
    }
}
