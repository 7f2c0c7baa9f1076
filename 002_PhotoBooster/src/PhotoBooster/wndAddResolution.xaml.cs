/*
 * Collects a new width and height for the main window's photo converter and writes them straight
 * into its iNewWidth and iNewHeight fields. The KeyDown handlers let only digits through and reset
 * the text colour to black. The KeyUp handlers then re-parse the whole text and turn it red when
 * it does not convert. OK writes the parsed values and closes with a true result, while Close and
 * Cancel reset both fields to 0 and close with false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace PhotoBooster
{
    public partial class wndAddResolution : Window
    {
        /// <summary>
        /// Stays null when the application's main window is not a Window1.
        /// </summary>
        Window1 mainWindow = null;

        public wndAddResolution()
        {
            this.InitializeComponent();
            mainWindow = Application.Current.MainWindow as Window1;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.mainWindow.ucConvertPhoto.iNewWidth = 0;
            this.mainWindow.ucConvertPhoto.iNewHeight = 0;

            try
            {
                // Setting DialogResult throws InvalidOperationException when the window was not
                // opened with ShowDialog, so the catch falls back to a plain Close.
                this.DialogResult = false;
            }
            catch
            {
                this.Close();
            }
        } // End of method.

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Convert.ToInt32 with base 10 throws for empty, non-numeric or out-of-range text
                // such as "2147483648", and the early return then leaves the dialog open. If only
                // the height fails, the width has already been written.
                this.mainWindow.ucConvertPhoto.iNewWidth = Convert.ToInt32(this.txtNewWidth.Text, 10);
                this.mainWindow.ucConvertPhoto.iNewHeight = Convert.ToInt32(this.txtNewHeight.Text, 10);
            }
            catch
            {
                return;
            }

            try
            {
                this.DialogResult = true;
            }
            catch
            {
                this.Close();
            }
        } // End of method.

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.mainWindow.ucConvertPhoto.iNewWidth = 0;
            this.mainWindow.ucConvertPhoto.iNewHeight = 0;

            try
            {
                this.DialogResult = false;
            }
            catch
            {
                this.Close();
            }
        } // End of method.

        private void txtNewWidth_KeyDown(object sender, KeyEventArgs e)
        {
            // Resets to black before filtering, and KeyUp recolours the text red afterwards if it
            // still does not parse.
            this.txtNewWidth.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));

            // With either Shift key held every key is swallowed, so Shift plus 7 on the top row
            // cannot produce a symbol.
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                e.Handled = true;
                return;
            }
            else
            {
                // Only top-row digits D0 to D9 and keypad digits NumPad0 to NumPad9 reach the text
                // box. Any other key is marked handled, so the box never receives it.
                if (e.Key >= Key.D0 && e.Key <= Key.D9)
                {
                    return;
                }
                else if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
                {
                    return;
                }
                else
                {
                    e.Handled = true;
                }
            }

        } // End of method.

        private void txtNewHeight_KeyDown(object sender, KeyEventArgs e)
        {
            this.txtNewHeight.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));

            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                e.Handled = true;
                return;
            }
            else
            {
                if (e.Key >= Key.D0 && e.Key <= Key.D9)
                {
                    return;
                }
                else if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
                {
                    return;
                }
                else
                {
                    e.Handled = true;
                }
            }
        } // End of method.

        private void txtNewHeight_KeyUp(object sender, KeyEventArgs e)
        {
            Int32 lInt = -1;

            try
            {
                // The parsed value is discarded and the conversion only decides the colour: black
                // for text like "640", red for empty or too-large text.
                lInt = Convert.ToInt32(this.txtNewHeight.Text, 10);
                this.txtNewHeight.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            }
            catch
            {
                this.txtNewHeight.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
            }
        } // End of method.

        private void txtNewWidth_KeyUp(object sender, KeyEventArgs e)
        {
            Int32 lInt = -1;

            try
            {
                lInt = Convert.ToInt32(this.txtNewWidth.Text, 10);
                this.txtNewWidth.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            }
            catch
            {
                this.txtNewWidth.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
            }
        } // End of method.
    }
}
