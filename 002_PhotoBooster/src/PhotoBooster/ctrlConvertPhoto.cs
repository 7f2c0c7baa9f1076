/*
 * Backs the photo conversion view: it fills the scaling-method list, seeds a per-user profile
 * folder with default XML profiles, and restores and saves the conversion options under a registry
 * subkey of the main window's application key. The constructor creates the preview and enhance
 * background workers, works out the profile folder and a default output folder, and reads Window1
 * from the application. InitControl must run after construction. It sets the initial view, builds
 * the scaling combo, prepares profiles, calls LoadProfiles and then LoadSettings. CloseControl
 * writes the options back through SaveSettings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Interop;
using System.IO;
using System.Security;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Threading;
using LibPPImageProcessor;

namespace PhotoBooster
{
    /// <summary>
    /// Interaction logic for UserControlPhoto.xaml
    /// </summary>
    public partial class ctrlConvertPhoto : UserControl
    {
        //creation of the Common Object DLL class factory
        #region class factory

        [DllImport("ole32.DLL", EntryPoint = "CoGetClassObject", ExactSpelling = true, CharSet = CharSet.Unicode, PreserveSig = false)]
        [return: MarshalAs(UnmanagedType.Interface)]
        static extern object CoGetClassObject(
            [In, MarshalAs(UnmanagedType.LPStruct)]Guid rclsid,
            CLSCTX dwClsContext,
            IntPtr pServerInfo,
            [In, MarshalAs(UnmanagedType.LPStruct)]Guid riid);
        #endregion class factory

        #region declarations
        /// <summary>
        /// Follows the file dialog filter format: the text before the bar is what the user sees,
        /// and the part after it holds the semicolon-separated patterns that do the matching. Both
        /// halves list the same 18 extensions, so add or remove an extension in both.
        /// </summary>
        public String stdFileFilter = "*.bmp, *.jpg, *.jpeg, *.tif, *.tiff, *.raw, *.crw, *.orf, *.3fr, *.nef, *.raf, *.mrw, *.nrw, *.dng, *.cr2, *.arw, *.x3f, *.rw2" + "|" + "*.bmp;*.jpg;*.jpeg;*.tif;*.tiff;*.raw;*.crw;*.orf;*.3fr;*.nef;*.raf;*.mrw;*.nrw;*.dng;*.cr2;*.arw;*.x3f;*.rw2";

        #endregion declarations

        #region start

        /// <summary>
        /// The as-cast yields null if the main window isn't a Window1. LoadSettings and
        /// SaveSettings dereference this field for g_sAppRegKey and ucSettings.
        /// </summary>
        Window1 mainWindow = null;
        public string stdUserFolder = null;

        System.Windows.Point refPoint = new System.Windows.Point();
        private double hInitOffset = 0;
        private double vInitOffset = 0;

        //View Type
        private enum ViewType { List, Single, Dual, Split, Comp }
        private ViewType eViewType = ViewType.Single;

        //Zoom
        private enum ViewSize { Fit, Fill, Full }
        private ViewSize eViewSize = ViewSize.Fit;

        public int iNewWidth = 0;
        public int iNewHeight = 0;

        #endregion start

        /// <summary>
        /// Only the workers and paths are set up here. The combo contents, profiles and saved
        /// settings wait until InitControl is called.
        /// </summary>
        public ctrlConvertPhoto()
        {
            InitializeComponent();
            mainWindow = System.Windows.Application.Current.MainWindow as Window1;

            // Each worker is created once and its DoWork and RunWorkerCompleted handlers are
            // attached once, so later runs reuse the same instances.
            this.bgPreview = new BackgroundWorker();
            this.bgPreview.DoWork += new DoWorkEventHandler(bgPreview_DoWork);
            this.bgPreview.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgPreview_RunWorkerCompleted);

            this.bgEnhance = new BackgroundWorker();
            this.bgEnhance.DoWork += new DoWorkEventHandler(bgEnhance_DoWork);
            this.bgEnhance.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgEnhance_RunWorkerCompleted);


            // Builds ApplicationData\<Company>\<Title>\Profiles\Photo\ with a trailing backslash,
            // so profile file names can be appended directly. Both assembly attributes must be
            // present for the concatenation.
            stdProfilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            AssemblyTitleAttribute appName = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyTitleAttribute));
            AssemblyCompanyAttribute appCompany = (AssemblyCompanyAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyCompanyAttribute));
            this.stdProfilePath += "\\" + appCompany.Company + "\\" + appName.Title + "\\Profiles\\Photo\\";

            DirectoryInfo dir = new DirectoryInfo(stdProfilePath);
            // When the per-user folder is missing, the path switches to the same layout under
            // CommonApplicationData. That folder isn't created here, and InitControl checks
            // whichever path was chosen.
            if (!dir.Exists)
            {
                stdProfilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                this.stdProfilePath += "\\" + appCompany.Company + "\\" + appName.Title + "\\Profiles\\Photo\\";
            }
            stdUserFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // Removing all but the last character leaves just the final character, so the test
            // checks for a trailing separator. For example, "C:\Docs" becomes "C:\Docs\", while
            // "C:\Docs\" is kept as it is.
            String stdLastChar = stdUserFolder.Remove(0, stdUserFolder.Length - 1);
            if (stdLastChar == "\\")
                stdUserFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            else
                stdUserFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\";
            // This default target folder is shown first. LoadSettings replaces it with the stored
            // "Path" value when one can be read.
            this.TextboxConvertPath.Text = stdUserFolder;
            btnTargetPath.ToolTip = stdUserFolder;
        }
        private string sCurImagePath = null;
        private int iCurAngle = 0;
        private int iEnhanceOffset = 0;
        private bool bEnhanceSingle = false;
        private bool bAutoColorSingle = false;
        private int iSliderValueSingle = 0;
        private bool bEnhanceAll = false;
        private bool bAutoColorAll = false;
        private int iSliderValueAll = 0;

        private bool bAutoOptimize = false;
        private bool bConverting = false;
        private bool bConvertCanceled = false;
        private string sCurConvertPath = null;
        private int m_nPseudoProgress = 0;

        private bool bListKeyDown = false;
        private bool bUseForAll = false;

        private ThumbContainer.ThumbView curThumb = new ThumbContainer.ThumbView();

        private string sLastFileDir = null;
        private string sLastFolderDir = null;

        private int iCurPreviewIndex = 0;

        //Enhance Photo

        private int iWorkersDone = 0;
        private string sErrorMsgPreview = null;
        private string sErrorMsgEnhance = null;

        private int iCurConvertIndex = 0;
        private int iListFileCount = 0;

        int iSelectedAll = 0;
        int iSelectedCur = 0;

        //Workers
        BackgroundWorker bgPreview = null;
        BackgroundWorker bgEnhance = null;

        #region Profiles
        private string stdProfilePath = null;
        bool m_bDefaultImageLoaded = true;
        /// <summary>
        /// The float literal 0.5f converts to the double 0.5 exactly.
        /// </summary>
        double m_dGradientStopPosition = 0.5f;

        #endregion Profiles

        #region Init and View

        /// <summary>
        /// The view button handlers are invoked with null sender and args, so they must not rely on
        /// either.
        /// </summary>
        public void InitControl()
        {
            this.btnViewSplit_Click(null, null);
            this.btnViewFitSize_Click(null, null);
            this.btnShowListView_Click(null, null);

            // Items.Clear throws when the combo is bound through ItemsSource, and the empty catch
            // ignores that. In the normal case, clearing keeps a second InitControl call from
            // duplicating the entries.
            try
            {
                this.comboScaling.Items.Clear();
            }
            catch
            {
            }

            ComboBoxItem item;

            // Each entry shows a translated label and carries its EVPLResizeMethod in Tag. The
            // list position is what gets saved as "Scale", so reordering these nine entries
            // changes what stored indices mean. The LANCZOS3 label maps to
            // EVPLResizeMethod.LANCZOS.
            item = new ComboBoxItem();
            item.Content = Ralbevel.Localization.TranslationManager.Instance.GetString("IDS_DLG_T0_LINEAR");
            item.Tag = LibPPImageProcessor.EVPLResizeMethod.LINEAR;
            this.comboScaling.Items.Add(item);

            item = new ComboBoxItem();
            item.Content = Ralbevel.Localization.TranslationManager.Instance.GetString("IDS_DLG_T0_BICUBIC");
            item.Tag = LibPPImageProcessor.EVPLResizeMethod.BICUBIC;
            this.comboScaling.Items.Add(item);

            item = new ComboBoxItem();
            item.Content = Ralbevel.Localization.TranslationManager.Instance.GetString("IDS_DLG_T0_NEAREST");
            item.Tag = LibPPImageProcessor.EVPLResizeMethod.NEAREST;
            this.comboScaling.Items.Add(item);

            item = new ComboBoxItem();
            item.Content = Ralbevel.Localization.TranslationManager.Instance.GetString("IDS_DLG_T0_SPLINE16");
            item.Tag = LibPPImageProcessor.EVPLResizeMethod.SPLINE16;
            this.comboScaling.Items.Add(item);

            item = new ComboBoxItem();
            item.Content = Ralbevel.Localization.TranslationManager.Instance.GetString("IDS_DLG_T0_SPLINE32");
            item.Tag = LibPPImageProcessor.EVPLResizeMethod.SPLINE32;
            this.comboScaling.Items.Add(item);

            item = new ComboBoxItem();
            item.Content = Ralbevel.Localization.TranslationManager.Instance.GetString("IDS_DLG_T0_LANCZOS3");
            item.Tag = LibPPImageProcessor.EVPLResizeMethod.LANCZOS;
            this.comboScaling.Items.Add(item);

            item = new ComboBoxItem();
            item.Content = Ralbevel.Localization.TranslationManager.Instance.GetString("IDS_DLG_T0_LANCZOS4");
            item.Tag = LibPPImageProcessor.EVPLResizeMethod.LANCZOS4;
            this.comboScaling.Items.Add(item);

            item = new ComboBoxItem();
            item.Content = Ralbevel.Localization.TranslationManager.Instance.GetString("IDS_DLG_T0_GAUSSIAN");
            item.Tag = LibPPImageProcessor.EVPLResizeMethod.GAUSSIAN;
            this.comboScaling.Items.Add(item);

            item = new ComboBoxItem();
            item.Content = Ralbevel.Localization.TranslationManager.Instance.GetString("IDS_DLG_T0_FAST_ODU");
            item.Tag = LibPPImageProcessor.EVPLResizeMethod.FAST_ODU;
            this.comboScaling.Items.Add(item);

            // Index 0 (LINEAR) is only the starting choice; LoadSettings may restore a different
            // index.
            this.comboScaling.SelectedIndex = 0;

            #region Profiles
            // Runs only when the folder picked in the constructor doesn't exist. If default
            // profiles ship next to the executable, the path is reset to the per-user
            // ApplicationData folder, that folder is created, and each default *.xml is copied in.
            // Without shipped defaults, stdProfilePath keeps its earlier value.
            String stdProfilePath1 = this.stdProfilePath;
            DirectoryInfo dir = new DirectoryInfo(stdProfilePath1);
            if (!dir.Exists)
            {
                // AppDomain.BaseDirectory normally ends in a separator, which is why "Profiles" is
                // appended without a backslash.
                String stdProfilePath2 = AppDomain.CurrentDomain.BaseDirectory;
                stdProfilePath2 += "Profiles\\Photo\\";
                DirectoryInfo dirDefaultProfiles = new DirectoryInfo(stdProfilePath2);
                if (dirDefaultProfiles.Exists)
                {
                    this.stdProfilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    AssemblyTitleAttribute appName = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyTitleAttribute));
                    AssemblyCompanyAttribute appCompany = (AssemblyCompanyAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyCompanyAttribute));
                    this.stdProfilePath += "\\" + appCompany.Company + "\\" + appName.Title + "\\Profiles\\Photo\\";

                    DirectoryInfo dir1 = new DirectoryInfo(stdProfilePath);
                    if (!dir1.Exists)
                        dir1.Create();

                    FileInfo[] fi = dirDefaultProfiles.GetFiles("*.xml");
                    foreach (FileInfo f in fi)
                    {
                        String stdFileStart = stdProfilePath2 + f.Name;
                        String stdFileEnd = stdProfilePath + f.Name;
                        // The overwrite flag replaces any file of the same name already in the
                        // target folder instead of throwing.
                        System.IO.File.Copy(stdFileStart, stdFileEnd, true);
                    }
                }
            }
            // LoadProfiles runs before LoadSettings, which then presses one of the profile buttons
            // according to the restored output index.
            this.LoadProfiles();
            #endregion Profiles
            this.LoadSettings();
        }

        public void CloseControl()
        {
            this.SaveSettings();
        }

        /// <summary>
        /// Reads HKCU\&lt;g_sAppRegKey&gt;\Photo. Any failure in the main block (a missing key
        /// makes rkPhoto null; a missing value fails the int unboxing) sends control to the catch.
        /// The catch creates the key and writes the current control values as defaults. Values
        /// applied before the failure stay applied and are written back too. Example: on first run
        /// OpenSubKey returns null, the first GetValue throws, and the catch stores the designer
        /// defaults.
        /// </summary>
        void LoadSettings()
        {
            String stdTitle = mainWindow.g_sAppRegKey + "\\Photo";
            RegistryKey rkPhoto = null;
            try
            {
                rkPhoto = Registry.CurrentUser.OpenSubKey(stdTitle);
                // The unboxing casts need DWORD values, which is the kind SaveSettings and the
                // default branch write.
                this.comboOutput.SelectedIndex = (int)rkPhoto.GetValue("Output");
                // Output indices 0 to 5 select profile buttons 1 to 6; any other index presses
                // none of them.
                if (this.comboOutput.SelectedIndex == 0) this.btnProfile1_Click(null, null);
                if (this.comboOutput.SelectedIndex == 1) this.btnProfile2_Click(null, null);
                if (this.comboOutput.SelectedIndex == 2) this.btnProfile3_Click(null, null);
                if (this.comboOutput.SelectedIndex == 3) this.btnProfile4_Click(null, null);
                if (this.comboOutput.SelectedIndex == 4) this.btnProfile5_Click(null, null);
                if (this.comboOutput.SelectedIndex == 5) this.btnProfile6_Click(null, null);
                this.comboFormat.SelectedIndex = (int)rkPhoto.GetValue("Format");
                // The slider's double value is stored as a DWORD and comes back as an int.
                mainWindow.ucSettings.jpegQualitySlider.Value = (int)rkPhoto.GetValue("Jpeg");
                this.comboSize.SelectedIndex = (int)rkPhoto.GetValue("Size");
                this.comboScaling.SelectedIndex = (int)rkPhoto.GetValue("Scale");
                if ((int)rkPhoto.GetValue("ChangeDisplaysize") == 1)
                    this.checkChangeDisplaysize.IsChecked = true;
                else
                    this.checkChangeDisplaysize.IsChecked = false;
                if ((int)rkPhoto.GetValue("BlackBorder") == 1)
                    this.radioBlackBorder.IsChecked = true;
                else
                    this.radioBlackBorder.IsChecked = false;
                if ((int)rkPhoto.GetValue("CutBorder") == 1)
                    this.radioCutBorder.IsChecked = true;
                else
                    this.radioCutBorder.IsChecked = false;
                if ((int)rkPhoto.GetValue("StretchBorder") == 1)
                    this.radioStretchBorder.IsChecked = true;
                else
                    this.radioStretchBorder.IsChecked = false;
                // The stored Enhance flag is applied and then overridden on the next line, so
                // checkEnhance always ends up checked after a successful load.
                if ((int)rkPhoto.GetValue("Enhance") == 1)
                    this.checkEnhance.IsChecked = true;
                else
                    this.checkEnhance.IsChecked = false;
                this.checkEnhance.IsChecked = true;
                if ((int)rkPhoto.GetValue("AutoColor") == 1)
                    this.checkAutoColor.IsChecked = true;
                else
                    this.checkAutoColor.IsChecked = false;
                this.TextboxConvertPath.Text = (string)rkPhoto.GetValue("Path");
            }
            catch
            {
                // OpenSubKey without a writable flag opens the key read-only. The key is closed
                // and reopened with CreateSubKey, which creates it if needed and allows the writes
                // below.
                if (rkPhoto != null) rkPhoto.Close();
                rkPhoto = Registry.CurrentUser.CreateSubKey(stdTitle);
                // The profile button for the current output index is pressed here as well, so the
                // profile state matches the defaults being stored.
                if (this.comboOutput.SelectedIndex == 0) this.btnProfile1_Click(null, null);
                if (this.comboOutput.SelectedIndex == 1) this.btnProfile2_Click(null, null);
                if (this.comboOutput.SelectedIndex == 2) this.btnProfile3_Click(null, null);
                if (this.comboOutput.SelectedIndex == 3) this.btnProfile4_Click(null, null);
                if (this.comboOutput.SelectedIndex == 4) this.btnProfile5_Click(null, null);
                if (this.comboOutput.SelectedIndex == 5) this.btnProfile6_Click(null, null);
                rkPhoto.SetValue("Output", this.comboOutput.SelectedIndex, Microsoft.Win32.RegistryValueKind.DWord);
                rkPhoto.SetValue("Format", this.comboFormat.SelectedIndex, Microsoft.Win32.RegistryValueKind.DWord);
                rkPhoto.SetValue("Jpeg", mainWindow.ucSettings.jpegQualitySlider.Value, Microsoft.Win32.RegistryValueKind.DWord);
                rkPhoto.SetValue("Size", this.comboSize.SelectedIndex, Microsoft.Win32.RegistryValueKind.DWord);
                rkPhoto.SetValue("Scale", this.comboScaling.SelectedIndex, Microsoft.Win32.RegistryValueKind.DWord);
                if (this.checkChangeDisplaysize.IsChecked == true)
                    rkPhoto.SetValue("ChangeDisplaysize", 1, Microsoft.Win32.RegistryValueKind.DWord);
                else
                    rkPhoto.SetValue("ChangeDisplaysize", 0, Microsoft.Win32.RegistryValueKind.DWord);
                if (this.radioBlackBorder.IsChecked == true)
                    rkPhoto.SetValue("BlackBorder", 1, Microsoft.Win32.RegistryValueKind.DWord);
                else
                    rkPhoto.SetValue("BlackBorder", 0, Microsoft.Win32.RegistryValueKind.DWord);
                if (this.radioCutBorder.IsChecked == true)
                    rkPhoto.SetValue("CutBorder", 1, Microsoft.Win32.RegistryValueKind.DWord);
                else
                    rkPhoto.SetValue("CutBorder", 0, Microsoft.Win32.RegistryValueKind.DWord);
                if (this.radioStretchBorder.IsChecked == true)
                    rkPhoto.SetValue("StretchBorder", 1, Microsoft.Win32.RegistryValueKind.DWord);
                else
                    rkPhoto.SetValue("StretchBorder", 0, Microsoft.Win32.RegistryValueKind.DWord);
                if (this.checkEnhance.IsChecked == true)
                    rkPhoto.SetValue("Enhance", 1, Microsoft.Win32.RegistryValueKind.DWord);
                else
                    rkPhoto.SetValue("Enhance", 0, Microsoft.Win32.RegistryValueKind.DWord);
                // After the defaults are written, Enhance is forced on and AutoOptimize off in the
                // UI. The stored Enhance value still reflects the state before this line.
                this.checkEnhance.IsChecked = true;
                this.checkAutoOptimize.IsChecked = false;
                if (this.checkAutoColor.IsChecked == true)
                    rkPhoto.SetValue("AutoColor", 1, Microsoft.Win32.RegistryValueKind.DWord);
                else
                    rkPhoto.SetValue("AutoColor", 0, Microsoft.Win32.RegistryValueKind.DWord);
                rkPhoto.SetValue("Path", this.TextboxConvertPath.Text);
            }
            // Both branches leave rkPhoto pointing at an open key: the one from OpenSubKey on
            // success, or the one from CreateSubKey after a failure.
            rkPhoto.Close();
            // The two last-used paths are read in separate try blocks. A missing value gives null
            // and the string cast accepts it, so only a missing key throws, and then the field
            // just stays null.
            try
            {
                rkPhoto = Registry.CurrentUser.OpenSubKey(stdTitle);
                this.sLastFileDir = (string)rkPhoto.GetValue("LastFilePath");
                rkPhoto.Close();
            }
            catch
            {

            }
            try
            {
                rkPhoto = Registry.CurrentUser.OpenSubKey(stdTitle);
                this.sLastFolderDir = (string)rkPhoto.GetValue("LastFolderPath");
                rkPhoto.Close();
            }
            catch
            {

            }
        }

        /// <summary>
        /// CreateSubKey opens the key for writing, or creates it. Booleans are stored as DWORD 1 or
        /// 0, and a null (indeterminate) check state counts as 0.
        /// </summary>
        void SaveSettings()
        {
            String stdTitle = mainWindow.g_sAppRegKey + "\\Photo";
            RegistryKey rkPhoto = Registry.CurrentUser.CreateSubKey(stdTitle);

            rkPhoto.SetValue("Output", this.comboOutput.SelectedIndex, Microsoft.Win32.RegistryValueKind.DWord);
            rkPhoto.SetValue("Format", this.comboFormat.SelectedIndex, Microsoft.Win32.RegistryValueKind.DWord);
            rkPhoto.SetValue("Jpeg", mainWindow.ucSettings.jpegQualitySlider.Value, Microsoft.Win32.RegistryValueKind.DWord);
            rkPhoto.SetValue("Size", this.comboSize.SelectedIndex, Microsoft.Win32.RegistryValueKind.DWord);
            rkPhoto.SetValue("Scale", this.comboScaling.SelectedIndex, Microsoft.Win32.RegistryValueKind.DWord);
            if (this.checkChangeDisplaysize.IsChecked == true)
                rkPhoto.SetValue("ChangeDisplaysize", 1, Microsoft.Win32.RegistryValueKind.DWord);
            else
                rkPhoto.SetValue("ChangeDisplaysize", 0, Microsoft.Win32.RegistryValueKind.DWord);
            if (this.radioBlackBorder.IsChecked == true)
                rkPhoto.SetValue("BlackBorder", 1, Microsoft.Win32.RegistryValueKind.DWord);
            else
                rkPhoto.SetValue("BlackBorder", 0, Microsoft.Win32.RegistryValueKind.DWord);
            if (this.radioCutBorder.IsChecked == true)
                rkPhoto.SetValue("CutBorder", 1, Microsoft.Win32.RegistryValueKind.DWord);
            else
                rkPhoto.SetValue("CutBorder", 0, Microsoft.Win32.RegistryValueKind.DWord);
            if (this.radioStretchBorder.IsChecked == true)
                rkPhoto.SetValue("StretchBorder", 1, Microsoft.Win32.RegistryValueKind.DWord);
            else
                rkPhoto.SetValue("StretchBorder", 0, Microsoft.Win32.RegistryValueKind.DWord);
            if (this.checkEnhance.IsChecked == true)
                rkPhoto.SetValue("Enhance", 1, Microsoft.Win32.RegistryValueKind.DWord);
            else
                rkPhoto.SetValue("Enhance", 0, Microsoft.Win32.RegistryValueKind.DWord);
            // AutoOptimize is saved here, although LoadSettings doesn't read it back.
            if (this.checkAutoOptimize.IsChecked == true)
                rkPhoto.SetValue("AutoOptimize", 1, Microsoft.Win32.RegistryValueKind.DWord);
            else
                rkPhoto.SetValue("AutoOptimize", 0, Microsoft.Win32.RegistryValueKind.DWord);
            if (this.checkAutoColor.IsChecked == true)
                rkPhoto.SetValue("AutoColor", 1, Microsoft.Win32.RegistryValueKind.DWord);
            else
                rkPhoto.SetValue("AutoColor", 0, Microsoft.Win32.RegistryValueKind.DWord);
            rkPhoto.SetValue("Path", this.TextboxConvertPath.Text);
            // Null paths are skipped because RegistryKey.SetValue throws on a null value; any
            // value already stored is left in place.
            if (this.sLastFileDir != null)
            {
                rkPhoto.SetValue("LastFilePath", this.sLastFileDir);
            }
            if (this.sLastFolderDir != null)
            {
                rkPhoto.SetValue("LastFolderPath", this.sLastFolderDir);
            }
            rkPhoto.Close();
        }


        private void comboOutput_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Shows the JPEG quality panel only when the selected format's displayed text contains
        /// "JPG" in any letter case. For example, "Jpeg (*.jpg)" shows it, but a label reading just
        /// "JPEG" would hide it. The null check covers SelectionChanged firing during
        /// InitializeComponent, before stackJpegQuality is assigned. A non-string Content fails the
        /// cast and is ignored by the empty catch.
        /// </summary>
        private void comboFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (this.stackJpegQuality != null && this.comboFormat.SelectedIndex >= 0 && this.comboFormat.SelectedIndex < this.comboFormat.Items.Count)
                {
                    String stdData = (string)((ComboBoxItem)this.comboFormat.Items[this.comboFormat.SelectedIndex]).Content;
                    stdData = stdData.ToUpper();
                    if (stdData.Contains("JPG") == false)
                        this.stackJpegQuality.Visibility = Visibility.Collapsed;
                    else
                        this.stackJpegQuality.Visibility = Visibility.Visible;
                }
            }
            catch
            {

            }
        }

        #endregion Init and View
    }

}
