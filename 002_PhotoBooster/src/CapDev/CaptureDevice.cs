using System;
using System.Drawing;
using System.Windows.Forms;
using Pinvoke;
using WebCamera;

namespace CapDev
{
    /// <summary>
    /// One Video for Windows capture driver. Attach shows its live picture in a child window of
    /// the given window; Capture takes the current frame.
    /// </summary>
    public class CaptureDevice
    {
        private int index;
        private string name;

        /// <summary>
        /// The capture window, IntPtr.Zero while not attached.
        /// </summary>
        private IntPtr hwndCapture = IntPtr.Zero;

        public CaptureDevice(int index, string name)
        {
            this.index = index;
            this.name = name;
        }

        /// <summary>
        /// Every installed capture driver, in the order the driver manager lists them.
        /// </summary>
        public static CaptureDevice[] GetDevices()
        {
            Device[] devices = new WebCameraDeviceManager().Devices;
            CaptureDevice[] captureDevices = new CaptureDevice[devices.Length];

            for (int i = 0; i < devices.Length; i++)
            {
                captureDevices[i] = new CaptureDevice(i, devices[i].Name);
            }
            return captureDevices;
        }

        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Connects the driver to a new capture window of width x height inside hwnd and starts
        /// the preview. False when the driver does not connect.
        /// </summary>
        public bool Attach(int width, int height, IntPtr hwnd)
        {
            hwndCapture = Avicap32.capCreateCaptureWindow(name, Constants.WS_CHILD | Constants.WS_VISIBLE, 0, 0, width, height, hwnd, 0);
            if (hwndCapture == IntPtr.Zero)
                return false;

            if (User32.SendMessage(hwndCapture, Constants.WM_CAP_DRIVER_CONNECT, new IntPtr(index), IntPtr.Zero) == IntPtr.Zero)
            {
                User32.DestroyWindow(hwndCapture);
                hwndCapture = IntPtr.Zero;
                return false;
            }

            User32.SendMessage(hwndCapture, Constants.WM_CAP_SET_SCALE, new IntPtr(1), IntPtr.Zero);
            // a new frame every 66 ms
            User32.SendMessage(hwndCapture, Constants.WM_CAP_SET_PREVIEWRATE, new IntPtr(66), IntPtr.Zero);
            User32.SendMessage(hwndCapture, Constants.WM_CAP_SET_PREVIEW, new IntPtr(1), IntPtr.Zero);
            return true;
        }

        public void Detach()
        {
            if (hwndCapture == IntPtr.Zero)
                return;

            User32.SendMessage(hwndCapture, Constants.WM_CAP_DRIVER_DISCONNECT, new IntPtr(index), IntPtr.Zero);
            User32.DestroyWindow(hwndCapture);
            hwndCapture = IntPtr.Zero;
        }

        /// <summary>
        /// The driver's own video format and source dialog.
        /// </summary>
        public void ShowVideoDialog()
        {
            User32.SendMessage(hwndCapture, Constants.WM_CAP_DRIVER_SETTINGS_DLG, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// The current frame, copied by the driver to the clipboard; null when there is none.
        /// </summary>
        public Image Capture()
        {
            User32.SendMessage(hwndCapture, Constants.WM_CAP_EDIT_COPY, IntPtr.Zero, IntPtr.Zero);
            return Clipboard.GetImage();
        }
    }
}
