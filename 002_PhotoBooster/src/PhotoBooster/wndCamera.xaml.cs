/*
 * Lets the user pick a capture device, preview it in this window and grab one still picture into
 * the user's Pictures folder. Window_Loaded fills the device list from
 * CapDev.CaptureDevice.GetDevices and attaches the first device to this window's handle. Import
 * captures a picture, saves it as a JPEG and publishes its path through the main window's
 * sCameraFile, while Close and Cancel clear that path. Each of the three buttons that end the
 * dialog detaches the selected device first, and errors from device calls are swallowed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace PhotoBooster
{
    public partial class wndCamera : Window
    {
        Window1 mainWindow = null;

        public wndCamera()
        {
            this.InitializeComponent();
            mainWindow = Application.Current.MainWindow as Window1;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ComboBoxItem lComboItem;

            foreach (CapDev.CaptureDevice lCapDevice in CapDev.CaptureDevice.GetDevices())
            {
                lComboItem = new ComboBoxItem();
                lComboItem.Content = lCapDevice.Name;
                // Tag keeps the device object so the later handlers can reach it from the selected
                // item.
                lComboItem.Tag = lCapDevice;
                this.cmbDevices.Items.Add(lComboItem);
            }

            if (this.cmbDevices.Items.Count > 0)
                this.cmbDevices.SelectedIndex = 0;

            // With no devices the index stays -1, so nothing is attached and no message appears.
            if (this.cmbDevices.SelectedIndex != -1)
            {
                // The native handle of this window is passed to Attach so the 640 by 480 preview
                // is shown inside it.
                System.IntPtr sHwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;

                Boolean lAttached = false;

                try
                {
                    lAttached = ((this.cmbDevices.SelectedItem as ComboBoxItem).Tag as CapDev.CaptureDevice).Attach(640, 480, sHwnd);
                }
                catch
                {
                    lAttached = false;
                }

                // A false return and an exception from Attach both lead to the localized no-camera
                // message, and errors while showing that message are ignored.
                if (lAttached == false)
                {
                    try
                    {
                        wndMessage lMessageWindow = new wndMessage(Ralbevel.Localization.TranslationManager.Instance.GetString("IDS_DLG_T0_NO_CAMERA_FOUND"));
                        lMessageWindow.ShowDialog();
                    }
                    catch
                    { 
                    
                    }
                }
            }
        } // End of method.

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Null tells the main window that no picture was taken.
            this.mainWindow.sCameraFile = null;

            try
            {
                ((this.cmbDevices.SelectedItem as ComboBoxItem).Tag as CapDev.CaptureDevice).Detach();
            }
            catch
            {
            }

            try
            {
                this.DialogResult = false;
            }
            catch
            {
                this.Close();
            }
        } // End of method.

        private void cmbDevices_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        } // End of method.

        private void btnCamSettings_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ((this.cmbDevices.SelectedItem as ComboBoxItem).Tag as CapDev.CaptureDevice).ShowVideoDialog();
            }
            catch
            {
            }
        } // End of method.

        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            String lMyPictures = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
            // Keeps only the last character of the Pictures path so a trailing backslash is not
            // doubled; a path such as C:\Pictures gets one appended.
            String lSepChar = lMyPictures.Remove(0, lMyPictures.Length - 1);

            if (lSepChar == "\\")
            {
                lMyPictures = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
            }
            else
            {
                lMyPictures = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures) + "\\";
            }
            

            string lFilename = "Photomizer Cam " + System.DateTime.Now.ToShortDateString() + " " + System.DateTime.Now.ToLongTimeString() + ".jpg";

            // Colons and slashes from the culture-dependent date and time strings cannot appear in
            // file names, so a time of 13:05:09 becomes 13-05-09.
            lFilename = lFilename.Replace(":", "-");
            lFilename = lFilename.Replace("/", "-");

            String sFile = lMyPictures + lFilename;

            System.Drawing.Image lImage;

            try
            {
                lImage = ((this.cmbDevices.SelectedItem as ComboBoxItem).Tag as CapDev.CaptureDevice).Capture();
                // The using block disposes the captured image once it is saved.
                using (lImage) lImage.Save(sFile, System.Drawing.Imaging.ImageFormat.Jpeg);
                this.mainWindow.sCameraFile = sFile;
            }
            catch
            {
                // Any failure in capture or save leaves sCameraFile null, yet the dialog still
                // closes with true below, so callers need to check the path rather than the
                // result.
                this.mainWindow.sCameraFile = null;
            }

            // A null selection makes the cast chain throw, and the empty catch absorbs that.
            try
            {
                ((this.cmbDevices.SelectedItem as ComboBoxItem).Tag as CapDev.CaptureDevice).Detach();
            }
            catch
            {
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
            this.mainWindow.sCameraFile = null;

            try
            {
                ((this.cmbDevices.SelectedItem as ComboBoxItem).Tag as CapDev.CaptureDevice).Detach();
            }
            catch
            {
            }

            try
            {
                this.DialogResult = false;
            }
            catch
            {
                this.Close();
            }
        } // End of method.
    }
}
