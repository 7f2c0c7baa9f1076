/*
 * Lists video capture drivers registered with the Windows avicap32 library by probing driver
 * indices 0 to 9 and storing each answering driver's name and version as a Device.
 * WebCameraEventArgs only carries a Bitmap frame for event handlers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;

namespace WebCamera
{
    public class WebCameraEventArgs : EventArgs
    {
        private Bitmap frame;

        public WebCameraEventArgs(Bitmap frame)
        {
            this.frame = frame;
        }

        public Bitmap Frame
        {
            get { return frame; }
        }
    }

    /// <summary>
    ///     This class is a device found by the WebCameraDeviceManager
    /// </summary>
    /// <remarks>
    ///     A device could be a web cam, USB camera or some other video capture device
    /// </remarks>
    public class Device
    {
        public string Name;
        public string Version;

        public Device(string name, string version)
        {
            this.Name = name;
            this.Version = version;
        }

        public override String ToString()
        {
            return this.Name + "  " + this.Version;
        }
    }

    public class WebCameraDeviceManager
    {
        #region Avicap dll interrop

        [DllImport("avicap32.dll")]
        private static extern bool capGetDriverDescription(
            int wDriverIndex,
            System.Text.StringBuilder lpszName,
            int cbName,
            System.Text.StringBuilder lpszVer,
            int cbVer);

        #endregion

        /// <summary>
        /// Positions in this list are not driver indices: if only drivers 0 and 2 answer, driver 2
        /// sits at position 1.
        /// </summary>
        private List<Device> devices = new List<Device>(10);

        public WebCameraDeviceManager()
        {
            this.Refresh();
        }

        // Refresh the devices (check all possible indexs)
        public void Refresh()
        {
            // Both 200-character buffers are reused for every index, and the size passed to
            // capGetDriverDescription matches their capacity.
            System.Text.StringBuilder lpszName = new System.Text.StringBuilder(200);
            System.Text.StringBuilder lpszVer = new System.Text.StringBuilder(200);

            // Clearing first means a repeated Refresh replaces the list instead of adding
            // duplicates.
            this.devices.Clear();

            for (int wDriverIndex = 0; wDriverIndex < 10; wDriverIndex++)
            {
                // Try get the device driver description
                if (capGetDriverDescription(wDriverIndex, lpszName, 200, lpszVer, 200))
                {
                    Device device = new Device(lpszName.ToString(), lpszVer.ToString());
                    device.Name = lpszName.ToString();
                    device.Version = lpszVer.ToString();
                    this.devices.Add(device);
                }
            }
        }

        #region Properties

        public Device Device(int index)
        {
            // Throws ArgumentOutOfRangeException for an index outside the found devices, for
            // example 0 when no driver answered.
            return devices[index];
        }

        public Device[] Devices
        {
            // ToArray returns a new array on each call, so changing that array does not alter the
            // stored list.
            get { return devices.ToArray(); }
        }

        #endregion
    }
}
