// Stand-in for the licensed HDX4 image-processing COM component: the images and filters that
// CPPImageProcessorClass hands out, doing their work with System.Drawing (GDI+).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text;

namespace LibPPImageProcessor
{
    /// <summary>
    /// An image held as 32-bit pixels (B, G, R, A in memory) with the EXIF items it came with.
    /// </summary>
    internal class PPImage : IPPImage2
    {
        internal Bitmap Bitmap;
        internal List<PropertyItem> Exif = new List<PropertyItem>();

        public void LoadFromFile(string path, out EVPLImageFileFormat format)
        {
            // read from memory, so the file is not kept open
            using (Image source = Image.FromStream(new MemoryStream(File.ReadAllBytes(path))))
            {
                format = source.RawFormat.Equals(ImageFormat.Bmp) ? EVPLImageFileFormat.EVPL_IMGFILEFORMAT_BMP : EVPLImageFileFormat.EVPL_IMGFILEFORMAT_JPG;
                Exif = source.PropertyItems.ToList();
                Bitmap = new Bitmap(source.Width, source.Height, PixelFormat.Format32bppArgb);
                using (Graphics g = Graphics.FromImage(Bitmap))
                {
                    g.DrawImage(source, 0, 0, source.Width, source.Height);
                }
            }
        }

        public void GetPixelFormat(out EVPLImagePixelFormat format)
        {
            format = EVPLImagePixelFormat.VPLPIXELFORMAT_RGBA8;
        }

        public void GetSize(out int width, out int height)
        {
            width = Bitmap.Width;
            height = Bitmap.Height;
        }

        public void GetDataLineProperties(out int stride, out int reserved)
        {
            stride = Bitmap.Width * 4;
            reserved = 0;
        }

        /// <summary>
        /// Copies row line, at most count bytes of it, to buffer as B, G, R, X.
        /// </summary>
        public void GetDataLine(int line, IntPtr buffer, int bufferSize, int count, int reserved)
        {
            BitmapData data = Bitmap.LockBits(new Rectangle(0, line, Bitmap.Width, 1), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                byte[] row = new byte[Math.Min(Math.Min(bufferSize, count), Bitmap.Width * 4)];
                Marshal.Copy(data.Scan0, row, 0, row.Length);
                Marshal.Copy(row, 0, buffer, row.Length);
            }
            finally
            {
                Bitmap.UnlockBits(data);
            }
        }

        public void GetEXIF(out IPPEXIF22Info exif)
        {
            exif = new PPEXIF22Info(Exif);
        }

        public void SetEXIF(IPPEXIF22Info exif)
        {
            Exif = new List<PropertyItem>(((PPEXIF22Info)exif).Items);
        }

        public void SaveToFile(string path, EVPLImageFileFormat format, uint quality)
        {
            foreach (PropertyItem item in Exif)
            {
                Bitmap.SetPropertyItem(item);
            }
            if (format == EVPLImageFileFormat.EVPL_IMGFILEFORMAT_BMP)
            {
                Bitmap.Save(path, ImageFormat.Bmp);
                return;
            }
            ImageCodecInfo jpeg = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
            EncoderParameters parameters = new EncoderParameters(1);
            parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
            Bitmap.Save(path, jpeg, parameters);
        }

        /// <summary>
        /// The pixels as one array, row after row; written back by SetPixels.
        /// </summary>
        internal byte[] GetPixels()
        {
            byte[] pixels = new byte[Bitmap.Width * Bitmap.Height * 4];
            BitmapData data = Bitmap.LockBits(new Rectangle(0, 0, Bitmap.Width, Bitmap.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
            Bitmap.UnlockBits(data);
            return pixels;
        }

        internal void SetPixels(byte[] pixels)
        {
            BitmapData data = Bitmap.LockBits(new Rectangle(0, 0, Bitmap.Width, Bitmap.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
            Bitmap.UnlockBits(data);
        }
    }

    /// <summary>
    /// The EXIF items of an image, which SetEXIF hands on to another image.
    /// </summary>
    internal class PPEXIF22Info : IPPEXIF22Info
    {
        internal List<PropertyItem> Items;

        public PPEXIF22Info(IEnumerable<PropertyItem> items)
        {
            Items = items == null ? new List<PropertyItem>() : new List<PropertyItem>(items);
        }

        /// <summary>
        /// An int is written as LONG, anything else as ASCII text.
        /// </summary>
        public void SetTag(EVPLEXIF22Tag tag, object value)
        {
            // PropertyItem has no public constructor
            PropertyItem item = (PropertyItem)FormatterServices.GetUninitializedObject(typeof(PropertyItem));
            item.Id = (int)tag;
            if (value is int)
            {
                item.Type = 4;
                item.Value = BitConverter.GetBytes((int)value);
            }
            else
            {
                item.Type = 2;
                item.Value = Encoding.ASCII.GetBytes(value + "\0");
            }
            item.Len = item.Value.Length;
            Items.RemoveAll(p => p.Id == item.Id);
            Items.Add(item);
        }

        /// <summary>
        /// Drops the thumbnail and its tags (GDI+ numbers them 0x5012 to 0x5039).
        /// </summary>
        public void RemoveThumbnail()
        {
            Items.RemoveAll(p => p.Id >= 0x5012 && p.Id <= 0x5039);
        }
    }

    internal class PPImageRotation : IPPImageRotation
    {
        private RotateFlipType m_rotation = RotateFlipType.RotateNoneFlipNone;

        public void SetWorkMode(EVPImageRotationMode mode)
        {
            if (mode == EVPImageRotationMode.VPROTATIONMODE_CLOCKWISE_90_DEGREE)
                m_rotation = RotateFlipType.Rotate90FlipNone;
            else if (mode == EVPImageRotationMode.VPROTATIONMODE_CLOCKWISE_180_DEGREE)
                m_rotation = RotateFlipType.Rotate180FlipNone;
            else
                m_rotation = RotateFlipType.Rotate270FlipNone;
        }

        public void Process(IPPImage source, IPPImage destination)
        {
            PPImage src = (PPImage)source;
            PPImage dst = (PPImage)destination;
            dst.Bitmap = (Bitmap)src.Bitmap.Clone();
            dst.Bitmap.RotateFlip(m_rotation);
            dst.Exif = new List<PropertyItem>(src.Exif);
        }
    }

    internal class PPResizerFilter : IPPResizerFilter
    {
        private int m_width;
        private int m_height;
        private InterpolationMode m_interpolation = InterpolationMode.HighQualityBicubic;
        private EVPLResizeMode m_mode = EVPLResizeMode.EVPL_RESIZE_MODE_STRETCHED;
        private Color m_border = Color.Black;

        public void SetSize(int width, int height)
        {
            m_width = width;
            m_height = height;
        }

        public void SetMethod(EVPLResizeMethod method)
        {
            switch (method)
            {
                case EVPLResizeMethod.NEAREST:
                    m_interpolation = InterpolationMode.NearestNeighbor;
                    break;
                case EVPLResizeMethod.LINEAR:
                case EVPLResizeMethod.GAUSSIAN:
                    m_interpolation = InterpolationMode.HighQualityBilinear;
                    break;
                case EVPLResizeMethod.FAST_ODU:
                    m_interpolation = InterpolationMode.Bilinear;
                    break;
                default:
                    // the bicubic and windowed-sinc kinds
                    m_interpolation = InterpolationMode.HighQualityBicubic;
                    break;
            }
        }

        public void SetMode(EVPLResizeMode mode, VPLImageRGBPixel border, int reserved)
        {
            m_mode = mode;
            m_border = Color.FromArgb(border.a, border.r, border.g, border.b);
        }

        /// <summary>
        /// Stretched fills the size, filled fits the picture inside it on the border colour, cut
        /// fills it with the picture and crops what is over.
        /// </summary>
        public void Resize(IPPImage source, IPPImage destination, int reserved)
        {
            PPImage src = (PPImage)source;
            PPImage dst = (PPImage)destination;
            int sw = src.Bitmap.Width, sh = src.Bitmap.Height;
            double scaleX = (double)m_width / sw, scaleY = (double)m_height / sh;
            double scale = m_mode == EVPLResizeMode.EVPL_RESIZE_MODE_FILLED ? Math.Min(scaleX, scaleY) : Math.Max(scaleX, scaleY);
            RectangleF target = new RectangleF(0, 0, m_width, m_height);
            if (m_mode != EVPLResizeMode.EVPL_RESIZE_MODE_STRETCHED)
            {
                target = new RectangleF((float)((m_width - sw * scale) / 2), (float)((m_height - sh * scale) / 2), (float)(sw * scale), (float)(sh * scale));
            }

            Bitmap result = new Bitmap(m_width, m_height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(result))
            using (ImageAttributes attributes = new ImageAttributes())
            {
                g.Clear(m_border);
                g.InterpolationMode = m_interpolation;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                // repeats the edge pixels instead of blending the border into the picture's edge
                attributes.SetWrapMode(WrapMode.TileFlipXY);
                g.DrawImage(src.Bitmap, Rectangle.Round(target), 0, 0, sw, sh, GraphicsUnit.Pixel, attributes);
            }
            dst.Bitmap = result;
            dst.Exif = new List<PropertyItem>(src.Exif);
        }
    }

    /// <summary>
    /// Tonal correction: the darkest and brightest 0.5 % of the pixels are spread to black and
    /// white. The strength (0-200) blends the corrected picture into the original, 200 applying
    /// it fully. With automatic colour (flag 32) each channel is spread by itself, which also
    /// removes a colour cast.
    /// </summary>
    internal class PPImageNaturalEnhancer : IPPImageNaturalEnhancer
    {
        private const uint FLAG_AUTO_COLOR = 32;

        private uint m_strength;
        private uint m_flags;

        public void SetParams(uint strength, uint flags, int reserved1, int reserved2, int reserved3, int reserved4)
        {
            m_strength = Math.Min(strength, 200);
            m_flags = flags;
        }

        public void Process(IPPImage image)
        {
            PPImage img = (PPImage)image;
            byte[] pixels = img.GetPixels();
            bool bPerChannel = (m_flags & FLAG_AUTO_COLOR) != 0;

            // histograms of B, G, R and of the brightness
            int[][] histograms = new int[4][];
            for (int c = 0; c < 4; c++)
                histograms[c] = new int[256];
            for (int i = 0; i < pixels.Length; i += 4)
            {
                histograms[0][pixels[i]]++;
                histograms[1][pixels[i + 1]]++;
                histograms[2][pixels[i + 2]]++;
                histograms[3][(pixels[i] * 114 + pixels[i + 1] * 587 + pixels[i + 2] * 299) / 1000]++;
            }

            double weight = m_strength / 200.0;
            byte[][] tables = new byte[3][];
            for (int c = 0; c < 3; c++)
            {
                int[] histogram = histograms[bPerChannel ? c : 3];
                int low = Percentile(histogram, 0.005), high = Percentile(histogram, 0.995);
                tables[c] = new byte[256];
                for (int v = 0; v < 256; v++)
                {
                    double stretched = high > low ? (v - low) * 255.0 / (high - low) : v;
                    stretched = Math.Max(0, Math.Min(255, stretched));
                    tables[c][v] = (byte)Math.Round(v + (stretched - v) * weight);
                }
            }

            for (int i = 0; i < pixels.Length; i += 4)
            {
                pixels[i] = tables[0][pixels[i]];
                pixels[i + 1] = tables[1][pixels[i + 1]];
                pixels[i + 2] = tables[2][pixels[i + 2]];
            }
            img.SetPixels(pixels);
        }

        /// <summary>
        /// the value below which the share of the pixels lies
        /// </summary>
        private static int Percentile(int[] histogram, double share)
        {
            long total = histogram.Sum(n => (long)n), count = 0;
            for (int v = 0; v < 256; v++)
            {
                count += histogram[v];
                if (count > total * share)
                    return v;
            }
            return 255;
        }
    }
}
