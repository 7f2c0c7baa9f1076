/*
 * Converts one photo file on a background thread. The constructor stores the dialog and all
 * settings. convertFile then chooses a target name that does not clash with an existing file,
 * shows the first progress value in the dialog and starts the worker. The worker loads the image
 * through the LibPPImageProcessor objects and rewrites its EXIF size and software tags. It then
 * rotates the image, optionally enhances it, resizes it unless the size is kept, and saves it as
 * JPG or BMP. Every failure in the worker ends it quietly, and the completion handler then tells
 * the dialog to stop on its own thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Runtime.InteropServices;

namespace PhotoBooster
{
	class PicConverter
	{
		[Flags]
		enum CLSCTX : uint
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
			CLSCTX_INPROC = CLSCTX_INPROC_SERVER | CLSCTX_INPROC_HANDLER,
			CLSCTX_SERVER = CLSCTX_INPROC_SERVER | CLSCTX_LOCAL_SERVER | CLSCTX_REMOTE_SERVER,
			CLSCTX_ALL = CLSCTX_SERVER | CLSCTX_INPROC_HANDLER
		}

		[DllImport("ole32.dll", ExactSpelling = true, CharSet = CharSet.Unicode, PreserveSig = false)]
		[return: MarshalAs(UnmanagedType.Interface)]
		static extern object CoGetClassObject(
			[In, MarshalAs(UnmanagedType.LPStruct)] Guid rclsid,
			CLSCTX dwClsContext, IntPtr pServerInfo,
			[In, MarshalAs(UnmanagedType.LPStruct)] Guid riid);

		//HDX4 IClassFactory2 license interface
		[ComImport]
		[Guid("B196B28F-BAB4-101A-B69C-00AA00341D07")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		private interface IClassFactory2
		{
			[return: MarshalAs(UnmanagedType.Interface)]
			object CreateInstance(
				[In, MarshalAs(UnmanagedType.Interface)] object unused,
				[In, MarshalAs(UnmanagedType.LPStruct)]  Guid iid);

			void LockServer(int fLock);

			IntPtr GetLicInfo();

			[return: MarshalAs(UnmanagedType.BStr)]
			string RequestLicKey(
				[In, MarshalAs(UnmanagedType.U4)] int reserved);

			[return: MarshalAs(UnmanagedType.Interface)]
			object CreateInstanceLic(
				[In, MarshalAs(UnmanagedType.Interface)] object pUnkOuter,
				[In, MarshalAs(UnmanagedType.Interface)] object pUnkReserved,
				[In, MarshalAs(UnmanagedType.LPStruct)] Guid iid,
				[In, MarshalAs(UnmanagedType.BStr)] string bstrKey);
		}

		ctrlConvertPhoto m_convertDialog;
		string m_sSourcePath;
		string m_sTargetPath;
		string m_sTargetDirectory;
		int m_nWidth;
		int m_nHeight;
		int m_nResizeMethod;
		int m_nJpegQuality;
		string m_format;
		string m_sFileExtension;

		int m_nPseudoProgress;
		BackgroundWorker bgPicConverter;

		bool m_bFill;
		bool m_bCut;
		bool m_bStretch;
		bool m_bKeepSize;

		bool m_bEnhance;
		int m_iEnhanceValue;
		bool m_bAutoColor;

		int m_iAngle;
		bool m_bUseWhiteBorder;
		bool m_bOverwrite;

		string m_sCustom;
		string m_sSoftware;

		/// <summary>
		/// Only stores values; nothing is checked or loaded until convertFile and the worker run.
		/// </summary>
		public PicConverter(
				ctrlConvertPhoto convertDialog, string sSourcePath, string sTargetPath,
				bool bEnhance, int iEnhanceValue, bool bAutoColor,
				int nWidth, int nHeight, int nResizeMethod,
				int nJpegQuality, string format, int nPseudoProgress,
				bool bKeepSize, bool bFill, bool bCut, bool bStretch,
				int iAngle, bool bUseWhiteBorder,
				bool bOverwrite,
				string sCustom,
				string sSoftware
			)
		{
			m_sSourcePath = sSourcePath;

			// The text before the last backslash, e.g. "C:\out\a.jpg" gives "C:\out"; a path with
			// no backslash makes Remove(-1) throw here.
			m_sTargetDirectory = sTargetPath.Remove(sTargetPath.LastIndexOf('\\'));
			m_sTargetPath = sTargetPath;

			m_nWidth = nWidth;
			m_nHeight = nHeight;
			m_format = format;
			// The text after the last dot, e.g. "jpg"; with no dot, LastIndexOf gives -1, so
			// Remove(0, 0) keeps the whole path.
			m_sFileExtension = sTargetPath.Remove(0, sTargetPath.LastIndexOf('.') + 1);

			m_convertDialog = convertDialog;

			m_nPseudoProgress = nPseudoProgress;

			m_bKeepSize = bKeepSize;
			m_bFill = bFill;
			m_bCut = bCut;
			m_bStretch = bStretch;

			m_nResizeMethod = nResizeMethod;
			m_nJpegQuality = nJpegQuality;

			m_bEnhance = bEnhance;
			m_iEnhanceValue = iEnhanceValue;
			m_bAutoColor = bAutoColor;

			m_iAngle = iAngle;
			m_bUseWhiteBorder = bUseWhiteBorder;

			m_bOverwrite = bOverwrite;
			m_sCustom = sCustom;
			m_sSoftware = sSoftware;
		}

		/// <summary>
		/// Must be called once, after construction, before any worker result is expected; the
		/// dialog receives the final path chosen here.
		/// </summary>
		public void convertFile()
		{
			System.IO.FileInfo sourceInfo = new System.IO.FileInfo(m_sSourcePath);
			System.IO.FileInfo targetInfo = new System.IO.FileInfo(m_sTargetPath);

			// DirectoryName can end without a separator, so one is added when the last character
			// is not a backslash.
			string path = targetInfo.DirectoryName;
			string suffix = path.Remove(0, path.Length - 1);
			if (suffix != "\\") path += "\\";
			// The stem before the last dot; a name without a dot makes Remove(-1) throw.
			string name = targetInfo.Name.Remove(targetInfo.Name.LastIndexOf("."));
			if (m_sCustom != null) name += m_sCustom;
			string targetPath = path + name + targetInfo.Extension;

			System.IO.FileInfo fi = new System.IO.FileInfo(targetPath);
			// Numbers the name until a free one is found, e.g. "a_s.jpg" exists, so
			// "a_s_0001.jpg", then "a_s_0002.jpg" and so on. The custom suffix stays before the
			// number.
			if (!m_bOverwrite)
			{
				int count = 0;
				while (fi.Exists)
				{
					count++;
					targetPath = path + name + string.Format("_{0:0000}", count) + targetInfo.Extension;
					fi = new System.IO.FileInfo(targetPath);
				}
			}
			// Stored so the worker, the progress handler and the dialog all use the numbered name.
			m_sTargetPath = targetPath;


			// Handlers are attached before RunWorkerAsync so that the completion handler cannot be
			// missed.
			bgPicConverter = new BackgroundWorker();
			bgPicConverter.DoWork += new DoWorkEventHandler(bgPicConverter_DoWork);
			bgPicConverter.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgPicConverter_RunWorkerCompleted);
			bgPicConverter.ProgressChanged += new ProgressChangedEventHandler(bgPicConverter_ProgressChanged);

			m_convertDialog.OnConvertProgress(m_nPseudoProgress, m_sTargetPath);

			bgPicConverter.RunWorkerAsync();
		}

		void __bgPicConverter_DoWork(object sender, DoWorkEventArgs e)
		{
		}

		/// <summary>
		/// Runs on a pool thread. Each early return or swallowed exception still ends in
		/// bgPicConverter_RunWorkerCompleted, so the dialog is told to stop whether or not a file
		/// was written.
		/// </summary>
		void bgPicConverter_DoWork(object sender, DoWorkEventArgs e)
		{
			LibPPImageProcessor.CPPImageProcessor HDX4;
			LibPPImageProcessor.IPPImageNaturalEnhancer NaturalEnhancer;
			LibPPImageProcessor.IPPResizerFilter Resizer;
			LibPPImageProcessor.IPPImageRotation Rotator;
			LibPPImageProcessor.IPPImage2 img;
			LibPPImageProcessor.IPPImage2 img2;
			LibPPImageProcessor.IPPImage2 img_rot;

			HDX4ImageProcessorLoader loader;
			try
			{
				// If any library object cannot be created, the conversion is dropped without an
				// error.
				loader = new HDX4ImageProcessorLoader(true);
				NaturalEnhancer = loader.GetImageEnhancer();

				HDX4 = loader.GetHDX4ImageProcessorObject();
				Resizer = loader.GetResizer();
				Rotator = loader.GetImageRotator();
				img = loader.GetImage2(HDX4);
				img2 = loader.GetImage2(HDX4);
				img_rot = loader.GetImage2(HDX4);
			}
			catch
			{
				return;
			}

			try
			{
				{
					LibPPImageProcessor.EVPLImageFileFormat enumFormat = LibPPImageProcessor.EVPLImageFileFormat.EVPL_IMGFILEFORMAT_JPG;
					// The output format comes from the format string, not from the target
					// extension; a string containing both JPG and BMP is treated as JPG.
					m_format = m_format.ToUpper();
					if (m_format.Contains("JPG")) enumFormat = LibPPImageProcessor.EVPLImageFileFormat.EVPL_IMGFILEFORMAT_JPG;
					else if (m_format.Contains("BMP")) enumFormat = LibPPImageProcessor.EVPLImageFileFormat.EVPL_IMGFILEFORMAT_BMP;
					else
					{
						// 다른 포멧은 처리하지 않겠음.
						return;
					}
					LibPPImageProcessor.EVPLImageFileFormat pFmt;
					try
					{
						img.LoadFromFile(m_sSourcePath, out pFmt);
					}
					catch
					{
						return;
					}


					// Stays null when reading EXIF throws. The SetTag calls below then fail on the
					// null reference and the empty catch skips all the tag changes.
					LibPPImageProcessor.IPPEXIF22Info exif = null;
					try
					{
						img.GetEXIF(out exif);
					}
					catch
					{
					}

					try
					{
						// The size tags hold the requested width and height. Keep-size saves the
						// loaded pixels, turned a quarter at 90 and 270, so their size is used.
						int nExifWidth = m_nWidth;
						int nExifHeight = m_nHeight;
						if (m_bKeepSize == true && (m_iAngle == 90 || m_iAngle == 270)) img.GetSize(out nExifHeight, out nExifWidth);
						else if (m_bKeepSize == true) img.GetSize(out nExifWidth, out nExifHeight);
						exif.SetTag(LibPPImageProcessor.EVPLEXIF22Tag.EVPL_EXIF_TAG_PIXELXDIMENSION, nExifWidth);
						exif.SetTag(LibPPImageProcessor.EVPLEXIF22Tag.EVPL_EXIF_TAG_PIXELYDIMENSION, nExifHeight);
						// The thumbnail size tags always take the requested width and height, even
						// in keep-size mode.
						exif.SetTag(LibPPImageProcessor.EVPLEXIF22Tag.EVPL_EXIF_TAG_THMIMG_PIXELXDIMENSION, m_nWidth);
						exif.SetTag(LibPPImageProcessor.EVPLEXIF22Tag.EVPL_EXIF_TAG_THMIMG_PIXELYDIMENSION, m_nHeight);

						exif.SetTag(LibPPImageProcessor.EVPLEXIF22Tag.EVPL_EXIF_TAG_SOFTWARE, m_sSoftware);

						exif.RemoveThumbnail();
					}
					catch
					{
					}

					// Each rotation writes into img_rot and moves img to it, so enhancing,
					// resizing and saving all work on the turned pixels. Any angle other than 0,
					// 90, 180 or 270 leaves the image as loaded.
					switch (m_iAngle)
					{
						case 0:
							break;

						case 90:
							Rotator.SetWorkMode(LibPPImageProcessor.EVPImageRotationMode.VPROTATIONMODE_CLOCKWISE_90_DEGREE);
							Rotator.Process(img, img_rot);
							img = img_rot;
							break;

						case 180:
							Rotator.SetWorkMode(LibPPImageProcessor.EVPImageRotationMode.VPROTATIONMODE_CLOCKWISE_180_DEGREE);
							Rotator.Process(img, img_rot);
							img = img_rot;
							break;

						case 270:
							Rotator.SetWorkMode(LibPPImageProcessor.EVPImageRotationMode.VPROTATIONMODE_ANTICLOCKWISE_90_DEGREE);
							Rotator.Process(img, img_rot);
							img = img_rot;
							break;

						default:
							// unexpected
							break;
					}

					// Opaque black unless white is forced below; this colour is passed to every
					// SetMode call.
					LibPPImageProcessor.VPLImageRGBPixel borderRGB;
					borderRGB.a = 255;
					borderRGB.b = 0;
					borderRGB.g = 0;
					borderRGB.r = 0;

					// fill, cut 등을 위해 하얀색 또는 검은색을 사용함.

					// m_bUseWhiteBorder는 강제 하얀색용.
					if (m_bUseWhiteBorder == true)
					{
						borderRGB.a = 255;
						borderRGB.b = 255;
						borderRGB.g = 255;
						borderRGB.r = 255;
					}

					Resizer.SetSize(m_nWidth, m_nHeight);
					Resizer.SetMethod((LibPPImageProcessor.EVPLResizeMethod)m_nResizeMethod);
					// Stretch is checked first and excludes fill and cut. With both fill and cut
					// set, the cut mode is the last one issued. With none set, SetMode is never
					// called.
					if (m_bStretch == true)
					{
						Resizer.SetMode(LibPPImageProcessor.EVPLResizeMode.EVPL_RESIZE_MODE_STRETCHED, borderRGB, 0);
					}
					else
					{
						if (m_bFill == true)
						{
							Resizer.SetMode(LibPPImageProcessor.EVPLResizeMode.EVPL_RESIZE_MODE_FILLED, borderRGB, 0);
						}
						if (m_bCut == true)
						{
							Resizer.SetMode(LibPPImageProcessor.EVPLResizeMode.EVPL_RESIZE_MODE_CUTED, borderRGB, 0);
						}
					}

					uint quality;
					uint nTemp;
					uint nTempAuto;
					Int32 nEnVal;

					// Keep-size saves img directly, so the Resizer settings above are unused on
					// this path.
					if (m_bKeepSize == true)
					{
						quality = (uint)m_nJpegQuality;

						if (m_bEnhance == true)
						{
							try
							{
								// The flag word is 16 without auto colour and 16 | 32 = 48 with
								// it.
								nTemp = 16;
								nTempAuto = 32;
								if (m_bAutoColor == false) nTempAuto = 0;

								nEnVal = m_iEnhanceValue;
								// Clamps to 0..200 before the uint cast, e.g. 250 becomes 200 and
								// -5 becomes 0, so no negative value wraps.
								if (nEnVal < 0) nEnVal = 0;
								if (nEnVal > 200) nEnVal = 200;
								NaturalEnhancer.SetParams((uint)nEnVal, nTemp | nTempAuto, 0, 0, 0, 0);
								NaturalEnhancer.Process(img);

								if (exif != null) img.SetEXIF(exif);
								// An exception while enhancing or saving is swallowed, so no
								// output file is written.
								img.SaveToFile(m_sTargetPath, enumFormat, quality);
							}
							catch
							{
							}
						}
						else
						{
							if (exif != null) img.SetEXIF(exif);
							img.SaveToFile(m_sTargetPath, enumFormat, quality);
						}
					}
					else
					{
						// Resize writes into the separate img2, and EXIF and the save go to img2
						// rather than the source image.
						quality = (uint)m_nJpegQuality;

						if (m_bEnhance == true)
						{
							try
							{
								nTemp = 16;
								nTempAuto = 32;
								if (m_bAutoColor == false) nTempAuto = 0;
								
								nEnVal = m_iEnhanceValue;
								if (nEnVal < 0) nEnVal = 0;
								if (nEnVal > 200) nEnVal = 200;
								NaturalEnhancer.SetParams((uint)nEnVal, nTemp | nTempAuto, 0, 0, 0, 0);
								NaturalEnhancer.Process(img);

								Resizer.Resize(
										img,
										img2,
										0);

								if (exif != null) img2.SetEXIF(exif);
								// Quality is passed for BMP as well.
								img2.SaveToFile(m_sTargetPath, enumFormat, quality);
							}
							catch
							{
							}
						}
						else
						{
							Resizer.Resize(
									img,
									img2,
									0);

							if (exif != null) img2.SetEXIF(exif);
							img2.SaveToFile(m_sTargetPath, enumFormat, quality);
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// A call from another thread is posted back to the dialog's dispatcher and re-enters this
		/// handler, which then passes CheckAccess.
		/// </summary>
		void bgPicConverter_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			if (m_convertDialog.CheckAccess())
				m_convertDialog.OnConvertProgress(e.ProgressPercentage, m_sTargetPath);
			else
				m_convertDialog.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
					new ProgressChangedEventHandler(bgPicConverter_ProgressChanged), sender, e);
		}

		/// <summary>
		/// Same hand-off as the progress handler, so OnConvertStop always runs on the dialog's
		/// thread.
		/// </summary>
		void bgPicConverter_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (m_convertDialog.CheckAccess())
				m_convertDialog.OnConvertStop();
			else
				m_convertDialog.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
					new RunWorkerCompletedEventHandler(bgPicConverter_RunWorkerCompleted), sender, e);
		}

	}
}
