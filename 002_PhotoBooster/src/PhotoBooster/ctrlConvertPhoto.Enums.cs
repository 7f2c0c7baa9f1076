/*
 * Declares two private enums for the ctrlConvertPhoto control: CLSCTX, bit flags for the context
 * in which a COM object is created, and ExifData, numeric identifiers for EXIF photo metadata
 * tags.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using SuperEasySplash;

namespace PhotoBooster
{
    /// <summary>
    /// Interaction logic for ctrlConvertPhoto.xaml
    /// </summary>
    public partial class ctrlConvertPhoto : System.Windows.Controls.UserControl
    {
        #region Private enums

        /// <summary>
        /// The Flags attribute lets members be combined with bitwise OR, and each base member is a
        /// single distinct bit.
        /// </summary>
        [Flags]
        private enum CLSCTX : uint
        {
            CLSCTX_INPROC_SERVER = 0x1,
            CLSCTX_INPROC_HANDLER = 0x2,
            CLSCTX_LOCAL_SERVER = 0x4,
            CLSCTX_INPROC_SERVER16 = 0x8,
            CLSCTX_REMOTE_SERVER = 0x10,
            CLSCTX_INPROC_HANDLER16 = 0x20,
            CLSCTX_RESERVED1 = 0x40,
            CLSCTX_RESERVED2 = 0x80,
            CLSCTX_RESERVED3 = 0x100,
            CLSCTX_RESERVED4 = 0x200,
            CLSCTX_NO_CODE_DOWNLOAD = 0x400,
            CLSCTX_RESERVED5 = 0x800,
            CLSCTX_NO_CUSTOM_MARSHAL = 0x1000,
            CLSCTX_ENABLE_CODE_DOWNLOAD = 0x2000,
            CLSCTX_NO_FAILURE_LOG = 0x4000,
            CLSCTX_DISABLE_AAA = 0x8000,
            CLSCTX_ENABLE_AAA = 0x10000,
            CLSCTX_FROM_DEFAULT_CONTEXT = 0x20000,
            /// <summary>
            /// CLSCTX_INPROC is 0x1 | 0x2 = 0x3.
            /// </summary>
            CLSCTX_INPROC = CLSCTX_INPROC_SERVER | CLSCTX_INPROC_HANDLER,
            /// <summary>
            /// CLSCTX_SERVER is 0x1 | 0x4 | 0x10 = 0x15.
            /// </summary>
            CLSCTX_SERVER = CLSCTX_INPROC_SERVER | CLSCTX_LOCAL_SERVER | CLSCTX_REMOTE_SERVER,
            /// <summary>
            /// Adding 0x2 to CLSCTX_SERVER gives 0x17.
            /// </summary>
            CLSCTX_ALL = CLSCTX_SERVER | CLSCTX_INPROC_HANDLER
        }
        #endregion

        /// <summary>
        /// Unlike CLSCTX, this enum has no Flags attribute, so its members are separate tag
        /// numbers, not bits to combine, even though 2 and 4 look like bits.
        /// </summary>
        private enum ExifData
        {
            /// <summary>
            /// Geo Location.
            /// </summary>
            GpsLatitude = 0x00000002,
            GpsLongitude = 0x00000004,

            Software = 0x00000131,

            DateTime = 0x00000132,

            Camera = 0x00000110
        }
    }
}
