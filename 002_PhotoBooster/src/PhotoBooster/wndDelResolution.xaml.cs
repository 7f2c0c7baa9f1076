/*
 * Confirmation dialog: OK reports true and Cancel or Close report false to the caller of
 * ShowDialog through DialogResult, and the window can be dragged by its body.
 */
using System.Windows;
using System.Windows.Input;

namespace PhotoBooster
{
    public partial class wndDelResolution : Window
    {
        public wndDelResolution()
        {
            InitializeComponent();
        }

        // Enable window dragging by left-clicking anywhere in the window
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        // Close window
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Setting DialogResult closes a modal window; if the window was opened with Show,
                // WPF throws InvalidOperationException and the catch closes it instead.
                this.DialogResult = false;
            }
            catch
            {
                this.Close();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.DialogResult = false;
            }
            catch
            {
                this.Close();
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same pattern as Cancel; the caller sees true only when this assignment succeeds.
                this.DialogResult = true;
            }
            catch
            {
                this.Close();
            }
        }
    }
}
