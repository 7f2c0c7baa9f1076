/*
 * Creates one licensed image-processor COM object and hands out filters and images made from it.
 * GetHDX4ImageProcessorObject gets the class's IClassFactory2 through CoGetClassObject and asks it
 * for a runtime license key. It interleaves that key with a fixed Credentials string, passes the
 * result to CreateInstanceLic and caches the object in m_oHDX4ImageProcessorObj. The filter
 * getters create that object on first use, call CreateFilter with the wanted interface's GUID and
 * wrap the returned raw pointer in a runtime callable wrapper. The constructor and finalizer can
 * force a full garbage collection so that released COM wrappers get finalized.
 */
using System;
using System.Linq;
using LibPPImageProcessor;
using System.Runtime.InteropServices;

namespace PhotoBooster
{
    internal class HDX4ImageProcessorLoader
    {

        /// <summary>
        /// Flags enum whose combined members are ORs of the single bits: CLSCTX_INPROC 3 = 1|2,
        /// CLSCTX_SERVER 21 = 1|4|0x10, CLSCTX_ALL 23 = 21|2. Only CLSCTX_INPROC_SERVER is passed,
        /// so the class must be registered as an in-process server for the lookup to succeed.
        /// </summary>
        [Flags]
        private enum CLSCTX : uint
        {
            CLSCTX_INPROC_SERVER = 1,
            CLSCTX_INPROC_HANDLER = 2,
            CLSCTX_LOCAL_SERVER = 4,
            CLSCTX_INPROC_SERVER16 = 8,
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
            CLSCTX_INPROC = 3,
            CLSCTX_SERVER = 21,
            CLSCTX_ALL = 23
        }


        /// <summary>
        /// The IID is the standard IClassFactory2 one, and the methods are declared in vtable order
        /// after the IUnknown slots implied by InterfaceIsIUnknown, so reordering or dropping a
        /// member would send calls to the wrong slot.
        /// </summary>
        [ComImport, Guid("B196B28F-BAB4-101A-B69C-00AA00341D07"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IClassFactory2
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            object CreateInstance([In, MarshalAs(UnmanagedType.Interface)] object unused, [In, MarshalAs(UnmanagedType.LPStruct)] Guid iid);
            void LockServer(int fLock);
            IntPtr GetLicInfo();
            [return: MarshalAs(UnmanagedType.BStr)]
            string RequestLicKey([In, MarshalAs(UnmanagedType.U4)] int reserved);
            [return: MarshalAs(UnmanagedType.Interface)]
            object CreateInstanceLic([In, MarshalAs(UnmanagedType.Interface)] object pUnkOuter, [In, MarshalAs(UnmanagedType.Interface)] object pUnkReserved, [In, MarshalAs(UnmanagedType.LPStruct)] Guid iid, [In, MarshalAs(UnmanagedType.BStr)] string bstrKey);
        }

        /// <summary>
        /// PreserveSig = false turns a failing HRESULT into a thrown COMException and makes the
        /// trailing ppv out-parameter the return value; LPStruct passes each Guid by reference as
        /// the native REFCLSID and REFIID expect.
        /// </summary>
        [DllImport("ole32.dll", EntryPoint = "CoGetClassObject", ExactSpelling = true, CharSet = CharSet.Unicode, PreserveSig = false)]
        [return: MarshalAs(UnmanagedType.Interface)]
        private static extern object CoGetClassObject([In, MarshalAs(UnmanagedType.LPStruct)] Guid rclsid, CLSCTX dwClsContext, IntPtr pServerInfo, [In, MarshalAs(UnmanagedType.LPStruct)] Guid riid);
        /// <summary>
        /// Cached processor; once set, every getter reuses it instead of running the license
        /// exchange again.
        /// </summary>
        CPPImageProcessor m_oHDX4ImageProcessorObj = null;
        bool m_bCallGC = true;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="bCallGC">call Garbage Collector on creation and destruction</param>
        public HDX4ImageProcessorLoader(bool bCallGC)
        {
            m_bCallGC = bCallGC;
            if (m_bCallGC)
            {
                Collect();
            }
        }

        /// <summary>
        /// destructor
        /// </summary>
        ~HDX4ImageProcessorLoader()
        {
            m_oHDX4ImageProcessorObj = null;
            if (m_bCallGC)
            {
                Collect();
            }
        }

        /// <summary>
        /// call Garbage Collector
        /// </summary>
        public void Collect()
        {
            // WaitForPendingFinalizers blocks until the finalizers queued by this collection have
            // run, so COM wrappers that became unreachable have released their references before
            // the caller continues.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// CPPImageProcessor Object from HDX4 plugin dll
        /// </summary>
        public CPPImageProcessor GetHDX4ImageProcessorObject()
        {
            // If the CPPImageProcessor Object is already created, return the pointer to it
            if (m_oHDX4ImageProcessorObj != null)
            {
                return m_oHDX4ImageProcessorObj;
            }
            // create a new CPPImageProcessor with license key

            string licKey = "";
            string Credentials = "";
            string csResult = "";
            int licKeyChars = 0, nCredentialsChars = 0;
            int idx = 0, nLicKeyIdx = 0;
            IClassFactory2 classFactory = null;

            // typeof(CPPImageProcessorClass).GUID yields the CLSID from the interop class's Guid
            // attribute, and typeof(IClassFactory2).GUID the IID declared above.
            classFactory = (CoGetClassObject(typeof(CPPImageProcessorClass).GUID, CLSCTX.CLSCTX_INPROC_SERVER, new IntPtr(), typeof(IClassFactory2).GUID)) as IClassFactory2;
            // Asks the factory for a runtime license key string; the reserved argument is 0.
            licKey = classFactory.RequestLicKey(0);

            Credentials = "{00000000-0000-0000-0000-000000000000}_LICENSE_CREDENTIALS_PLACEHOLDER_";

            // licKeyChars holds the Credentials length and bounds the loop, while
            // nCredentialsChars holds the licKey length and bounds the cycling index.
            licKeyChars = Credentials.Length;
            nCredentialsChars = licKey.Length;
            csResult = "";
            nLicKeyIdx = 0;

            // Each Credentials character is followed by one licKey character, with licKey
            // restarting at its start when used up, so the result is twice Credentials.Length
            // long. Example: Credentials "ABC" and licKey "xy" give "AxByCx". licKey must be
            // non-empty, because Substring(0, 1) on an empty string throws
            // ArgumentOutOfRangeException.
            for (idx = 0; idx < licKeyChars; idx++)
            {
                csResult = csResult + Credentials.Substring(idx, 1);

                if (nLicKeyIdx >= nCredentialsChars)
                    nLicKeyIdx = 0;
                csResult = csResult + licKey.Substring(nLicKeyIdx, 1);
                nLicKeyIdx++;
            }

            // No aggregating outer object and no reserved pointer; the IPPImageProcessor IID is
            // requested with the interleaved key. The result is cast to the CPPImageProcessor
            // interop type and cached.
            m_oHDX4ImageProcessorObj = (CPPImageProcessor)classFactory.CreateInstanceLic(null, null, typeof(IPPImageProcessor).GUID, csResult);
            
            return m_oHDX4ImageProcessorObj;
        }

        /// <summary>
        /// IPPImageNaturalEnhancer
        /// </summary>
        public IPPImageNaturalEnhancer GetImageEnhancer()
        {
            // Creates the shared processor lazily; a null result is returned to the caller instead
            // of calling CreateFilter on nothing.
            if (m_oHDX4ImageProcessorObj == null)
            {
                m_oHDX4ImageProcessorObj = GetHDX4ImageProcessorObject();
                if(m_oHDX4ImageProcessorObj == null)
                {
                    return null;
                }
            }

            IntPtr natPPImageEnh;
            ((IPPImageProcessor)m_oHDX4ImageProcessorObj).CreateFilter(typeof(LibPPImageProcessor.IPPImageNaturalEnhancer).GUID, out natPPImageEnh);
            // GetObjectForIUnknown gives a wrapper that holds its own reference, so the following
            // Release drops the one from CreateFilter; without it the native filter would keep one
            // extra reference for good.
            IPPImageNaturalEnhancer ppImageEnh = (IPPImageNaturalEnhancer)System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(natPPImageEnh);
            System.Runtime.InteropServices.Marshal.Release(natPPImageEnh);

            return ppImageEnh;
        }

        /// <summary>
        /// IPPResizerFilter
        /// </summary>
        public IPPResizerFilter GetResizer()
        {
            if (m_oHDX4ImageProcessorObj == null)
            {
                m_oHDX4ImageProcessorObj = GetHDX4ImageProcessorObject();
                if (m_oHDX4ImageProcessorObj == null)
                {
                    return null;
                }
            }

            IntPtr natResizerPointer;
            ((IPPImageProcessor)m_oHDX4ImageProcessorObj).CreateFilter(typeof(LibPPImageProcessor.IPPResizerFilter).GUID, out natResizerPointer);
            IPPResizerFilter Resizer = (IPPResizerFilter)System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(natResizerPointer);
            System.Runtime.InteropServices.Marshal.Release(natResizerPointer);

            return Resizer;
        }


        /// <summary>
        /// IPPImageRotation
        /// </summary>
        public IPPImageRotation GetImageRotator()
        {
            if (m_oHDX4ImageProcessorObj == null)
            {
                m_oHDX4ImageProcessorObj = GetHDX4ImageProcessorObject();
                if (m_oHDX4ImageProcessorObj == null)
                {
                    return null;
                }
            }
            IntPtr natImageRotator;
            ((IPPImageProcessor)m_oHDX4ImageProcessorObj).CreateFilter(typeof(LibPPImageProcessor.IPPImageRotation).GUID, out natImageRotator);
            IPPImageRotation ImageRotator = (IPPImageRotation)System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(natImageRotator);
            System.Runtime.InteropServices.Marshal.Release(natImageRotator);

            return ImageRotator;
        }

        /// <summary>
        /// IPPEXIF22Info
        /// </summary>
        public IPPEXIF22Info GetEXIFInfoObject()
        {
            if (m_oHDX4ImageProcessorObj == null)
            {
                m_oHDX4ImageProcessorObj = GetHDX4ImageProcessorObject();
                if (m_oHDX4ImageProcessorObj == null)
                {
                    return null;
                }
            }

            IntPtr natEXIFInfoObject;
            ((IPPImageProcessor)m_oHDX4ImageProcessorObj).CreateFilter(typeof(LibPPImageProcessor.IPPEXIF22Info).GUID, out natEXIFInfoObject);
            IPPEXIF22Info hdx4EXIFInfoObject = (IPPEXIF22Info)System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(natEXIFInfoObject);
            System.Runtime.InteropServices.Marshal.Release(natEXIFInfoObject);

            return hdx4EXIFInfoObject;
        }


        /// <summary>
        /// IPPImage2 object created with CPPImageProcessor object
        /// </summary>
        /// <param name="oImageProcessor">CPPImageProcessor object</param>
        /// <returns>IPPImage2 object or NULL if an error occurs</returns>
        public IPPImage2 GetImage2(LibPPImageProcessor.IPPImageProcessor oImageProcessor)
        {
            // A null processor returns null without calling into COM.
            if (oImageProcessor == null)
            {
                return null;
            }
            LibPPImageProcessor.IPPImage ppImage = null;
            // Any exception from CreateImage, including a COMException from a failing HRESULT, is
            // swallowed and reported as null.
            try
            {
                oImageProcessor.CreateImage(out ppImage);
            }
            catch
            {
                return null;
            }

            // The explicit cast queries the COM object for IPPImage2 and sits outside the try, so
            // an image lacking that interface throws InvalidCastException to the caller rather
            // than returning null.
            return (LibPPImageProcessor.IPPImage2)ppImage;
        }
        
        /// <summary>
        /// IPPImage2 object created with CPPImageProcessor object
        /// </summary>
        /// <param name="oImageProcessor">CPPImageProcessor object</param>
        /// <returns>IPPImage2 object or NULL if an error occurs</returns>
        public IPPImage2 GetImage2(LibPPImageProcessor.CPPImageProcessor oImageProcessor)
        {
            // Overload for the concrete CPPImageProcessor type that GetHDX4ImageProcessorObject
            // returns, so its result can be passed without a cast; the steps match the
            // IPPImageProcessor overload.
            if (oImageProcessor == null)
            {
                return null;
            }
            LibPPImageProcessor.IPPImage ppImage = null;
            try
            {
                oImageProcessor.CreateImage(out ppImage);
            }
            catch
            {
                return null;
            }

            return (LibPPImageProcessor.IPPImage2)ppImage;
        }
        
        /// <summary>
        /// Returns the plain IPPImage without any cast, so every failure the method meets ends in
        /// null.
        /// </summary>
        public IPPImage GetImage(LibPPImageProcessor.IPPImageProcessor oImageProcessor)
        {
            if (oImageProcessor == null)
            {
                return null;
            }
            LibPPImageProcessor.IPPImage ppImage = null;
            try
            {
                oImageProcessor.CreateImage(out ppImage);
            }
            catch
            {
                return null;
            }
            return ppImage;
        }
    }
}
