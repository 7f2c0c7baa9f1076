// Stand-in for the licensed HDX4 image-processing COM component (LibPPImageProcessor).
// It declares the types that PhotoBooster calls, with fixed GUIDs, so that "regasm /codebase"
// registers it as an in-process COM server. Its class is licensed through LicFileLicenseProvider
// and no licence file ships, so creating it is refused. The work behind that gate is done with
// System.Drawing (GDI+), see Filters.cs.
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace LibPPImageProcessor
{
    public enum EVPLImageFileFormat
    {
        EVPL_IMGFILEFORMAT_JPG = 1,
        EVPL_IMGFILEFORMAT_BMP = 2
    }

    public enum EVPLImagePixelFormat
    {
        VPLPIXELFORMAT_RGB8 = 1,
        VPLPIXELFORMAT_RGBA8 = 2
    }

    public enum EVPImageRotationMode
    {
        VPROTATIONMODE_CLOCKWISE_90_DEGREE = 1,
        VPROTATIONMODE_CLOCKWISE_180_DEGREE = 2,
        VPROTATIONMODE_ANTICLOCKWISE_90_DEGREE = 3
    }

    /// <summary>
    /// The order is that of the scaling list, whose index + 1 is passed as the method.
    /// </summary>
    public enum EVPLResizeMethod
    {
        LINEAR = 1,
        BICUBIC,
        NEAREST,
        SPLINE16,
        SPLINE32,
        LANCZOS,
        LANCZOS4,
        GAUSSIAN,
        FAST_ODU
    }

    public enum EVPLResizeMode
    {
        EVPL_RESIZE_MODE_STRETCHED = 1,
        EVPL_RESIZE_MODE_FILLED = 2,
        EVPL_RESIZE_MODE_CUTED = 3
    }

    /// <summary>
    /// The values are the EXIF tag numbers as GDI+ names them.
    /// </summary>
    public enum EVPLEXIF22Tag
    {
        EVPL_EXIF_TAG_SOFTWARE = 0x0131,
        EVPL_EXIF_TAG_THMIMG_PIXELXDIMENSION = 0x5020,
        EVPL_EXIF_TAG_THMIMG_PIXELYDIMENSION = 0x5021,
        EVPL_EXIF_TAG_PIXELXDIMENSION = 0xA002,
        EVPL_EXIF_TAG_PIXELYDIMENSION = 0xA003
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct VPLImageRGBPixel
    {
        public byte a;
        public byte b;
        public byte g;
        public byte r;
    }

    [Guid("7AC014F2-2FEC-46EA-9E13-0108DCA36699"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPPImage
    {
        void LoadFromFile(string path, out EVPLImageFileFormat format);
        void GetPixelFormat(out EVPLImagePixelFormat format);
        void GetSize(out int width, out int height);
        void GetDataLineProperties(out int stride, out int reserved);
        void GetDataLine(int line, IntPtr buffer, int bufferSize, int count, int reserved);
    }

    [Guid("85484B5A-A37D-41A7-B5CC-46A1A166C199"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPPImage2 : IPPImage
    {
        void GetEXIF(out IPPEXIF22Info exif);
        void SetEXIF(IPPEXIF22Info exif);
        void SaveToFile(string path, EVPLImageFileFormat format, uint quality);
    }

    [Guid("E5337EEC-6D22-4E9D-9327-18DDAB6282AD"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPPImageNaturalEnhancer
    {
        void SetParams(uint strength, uint flags, int reserved1, int reserved2, int reserved3, int reserved4);
        void Process(IPPImage image);
    }

    [Guid("A1F0DA6A-32DA-4FDA-90EF-36BA05903EF6"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPPResizerFilter
    {
        void SetSize(int width, int height);
        void SetMethod(EVPLResizeMethod method);
        void SetMode(EVPLResizeMode mode, VPLImageRGBPixel border, int reserved);
        void Resize(IPPImage source, IPPImage destination, int reserved);
    }

    [Guid("DAABAAAE-D484-4407-A7AA-73CA4EF8B1F8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPPImageRotation
    {
        void SetWorkMode(EVPImageRotationMode mode);
        void Process(IPPImage source, IPPImage destination);
    }

    [Guid("4E42868B-E856-48F8-A49D-0D31B35A3F17"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPPEXIF22Info
    {
        void SetTag(EVPLEXIF22Tag tag, object value);
        void RemoveThumbnail();
    }

    [Guid("9598850B-4386-4FB6-A075-78F4C5303528"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPPImageProcessor
    {
        void CreateFilter(Guid riid, out IntPtr filter);
        void CreateImage(out IPPImage image);
    }

    [Guid("728CE572-E58C-4DA7-A65F-DC0D5C1408C8")]
    public interface CPPImageProcessor : IPPImageProcessor
    {
    }

    /// <summary>
    /// The licensed image processor. It needs a licence, which is not shipped.
    /// </summary>
    [Guid("4B7776FC-D005-48D6-BFE4-FDD80E0D3D50"), ClassInterface(ClassInterfaceType.None), ComVisible(true)]
    [LicenseProvider(typeof(LicFileLicenseProvider))]
    public class CPPImageProcessorClass : CPPImageProcessor
    {
        public CPPImageProcessorClass()
        {
            LicenseManager.Validate(typeof(CPPImageProcessorClass), this);
        }

        public void CreateFilter(Guid riid, out IntPtr filter)
        {
            object oFilter;
            if (riid == typeof(IPPImageNaturalEnhancer).GUID)
                oFilter = new PPImageNaturalEnhancer();
            else if (riid == typeof(IPPResizerFilter).GUID)
                oFilter = new PPResizerFilter();
            else if (riid == typeof(IPPImageRotation).GUID)
                oFilter = new PPImageRotation();
            else if (riid == typeof(IPPEXIF22Info).GUID)
                oFilter = new PPEXIF22Info(null);
            else
                throw new COMException("No such filter", unchecked((int)0x80004002));
            filter = Marshal.GetIUnknownForObject(oFilter);
        }

        public void CreateImage(out IPPImage image)
        {
            image = new PPImage();
        }
    }
}
