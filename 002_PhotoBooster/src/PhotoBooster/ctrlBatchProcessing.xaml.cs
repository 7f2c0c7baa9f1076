/*
 * Code-behind for the batch-mode panel, which keeps its own copies of the output settings and lets
 * the convert view (mainWindow.ucConvertPhoto) and the settings view (mainWindow.ucSettings) do
 * the actual work. When the panel becomes visible with g_bEnteringBatchMode set, it remembers and
 * clears the convert list and copies the current settings in. The start button copies the panel's
 * values back out and runs the convert view's conversion. When the panel hides without
 * g_bStartBatchProcessing, it clears the list, reinitializes settings and re-adds the remembered
 * photo. File buttons, drag and drop and the subfolder check box forward to the convert view.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Controls;
using PhotoBooster;
using LibPPImageProcessor;
using System.IO.Compression;
using System.Windows.Automation.Peers;

namespace PhotoBooster
{
    /// <summary>
    /// Interaction logic for ctrlBatchProcessing.xaml
    /// </summary>
    public partial class ctrlBatchProcessing : UserControl
    {
        #region Declarations

        /// <summary>
        /// Set once in the constructor; the handlers use it without null checks, so they need
        /// Application.Current.MainWindow to be a Window1 when the control is built.
        /// </summary>
        private Window1 mainWindow = null;
        /// <summary>
        /// Two parts split by '|': the text a file dialog shows and the semicolon list of patterns;
        /// LayoutRoot_DragOver also searches the whole string for a dropped file's extension.
        /// </summary>
        public string stdFileFilter = "*.bmp, *.jpg, *.jpeg, *.tif, *.tiff, *.raw, *.crw, *.orf, *.3fr, *.nef, *.raf, *.mrw, *.nrw, *.dng, *.cr2, *.arw, *.x3f, *.rw2|*.bmp;*.jpg;*.jpeg;*.tif;*.tiff;*.raw;*.crw;*.orf;*.3fr;*.nef;*.raf;*.mrw;*.nrw;*.dng;*.cr2;*.arw;*.x3f;*.rw2";
        /// <summary>
        /// Path of the first convert-list photo, saved when batch mode opens and restored when it
        /// closes normally; null means there is nothing to restore.
        /// </summary>
        string m_sPreviousInputPath = null;
        /// <summary>
        /// When true at the moment the panel hides, the hide counts as the start of processing: the
        /// list is left alone and the flag is reset.
        /// </summary>
        public bool g_bStartBatchProcessing = false;
        /// <summary>
        /// The visibility handler runs its entry steps only while this is true and then resets it,
        /// so a later show does nothing unless it is set again.
        /// </summary>
        public bool g_bEnteringBatchMode = false;

        #endregion Declarations

        #region Constructor

        //***********************************************************************
        // constructor
        //***********************************************************************

        #region CtrlBatchProcessing

        public ctrlBatchProcessing()
        {
            InitializeComponent();
            // The "as" cast leaves mainWindow null if the main window is of another type.
            mainWindow = System.Windows.Application.Current.MainWindow as Window1;
        }

        #endregion CtrlBatchProcessing

        #endregion Constructor

        #region Public Methods

        //***********************************************************************
        // public methods
        //***********************************************************************

        #region InitControl

        public void InitControl()
        {
        }

        #endregion InitControl

        #region CloseControl

        public void CloseControl()
        {
        }

        #endregion CloseControl

        private void comboFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged can fire while InitializeComponent is still building the tree,
            // before stackJpegQuality exists; this guard skips that early call.
            if (stackJpegQuality == null)
                return;
            // SelectedIndex is -1 when nothing is selected, so the index is range-checked before
            // Items is read.
            if (comboFormat.SelectedIndex < 0 || comboFormat.SelectedIndex >= comboFormat.Items.Count)
                return;

            try
            {
                // Items are matched on uppercase text containing "JPG", so a label with "jpg" in
                // any case shows the quality row. Other formats collapse it so it takes no layout
                // space, and the catch covers items whose Content is not a string.
                string cs = (string)((ComboBoxItem)comboFormat.Items[comboFormat.SelectedIndex]).Content;
                cs = cs.ToUpper();
                if (cs.Contains("JPG"))
                {
                    stackJpegQuality.Visibility = Visibility.Visible;
                }
                else
                {
                    stackJpegQuality.Visibility = Visibility.Collapsed;
                }
            }
            catch
            {
            }
        }

        #endregion Public Methods

        /// <summary>
        /// Turns a registry DWORD into a check state: 0 is false, and any other value, negatives
        /// included, is true.
        /// </summary>
        private bool IntToBool(int i)
        {
            if (i == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Inverse of IntToBool, storing only 0 or 1.
        /// </summary>
        private int BoolToInt(bool b)
        {
            if (!b)
            {
                return 0;
            }
            return 1;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel only leaves batch mode through the main window; this method copies no
            // settings back.
            mainWindow.fadeInBatchMode(false);
        }

        public void btnTargetPath_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            // The start folder defaults to stdUserFolder and is replaced by the text box path only
            // when that directory exists, so a stale path is ignored.
            folderDialog.SelectedPath = mainWindow.ucConvertPhoto.stdUserFolder;
            if (!string.IsNullOrEmpty(this.TextboxConvertPath.Text))
            {
                DirectoryInfo info = new DirectoryInfo(this.TextboxConvertPath.Text);
                if (info.Exists)
                    folderDialog.SelectedPath = this.TextboxConvertPath.Text;
            }

            if (folderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string Path = folderDialog.SelectedPath;

                // Remove(0, Length - 1) keeps only the last character. "C:\Photos" leaves "s" and
                // becomes "C:\Photos\", while the drive root "C:\" already ends in a backslash and
                // stays as it is.
                string c = Path.Remove(0, Path.Length - 1);
                if (c != "\\")
                {
                    Path += "\\";
                }
                mainWindow.ucBatchProcessing.TextboxConvertPath.Text = Path;
                mainWindow.ucBatchProcessing.TextboxConvertPath.ToolTip = Path;
            }
        }

        private void uc_BatchProc_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // While the main window is closing, visibility changes are ignored, so the convert
            // list and settings are left alone during shutdown.
            if (mainWindow.m_bClosing)
            {
                return;
            }
            if ((bool)e.NewValue == true)
            {
                // becomes visible: entering batch mode
                if (g_bEnteringBatchMode)
                {
                    // Only the first list item is remembered, and only when the list is non-empty;
                    // the list is then cleared so batch mode starts empty.
                    if (mainWindow.ucConvertPhoto.listViewPhoto.Items.Count > 0)
                    {
                        // remember current photo
                        m_sPreviousInputPath = (mainWindow.ucConvertPhoto.listViewPhoto.ItemsSource as ObservableCollection<PhotoFileListData.PhotoFileListItem>)[0].FileLink;
                        // delete list of photos in convert view
                        mainWindow.ucConvertPhoto.menuDeleteAll_Click(null, null);
                    }
                    // Reset before syncing so the entry steps run once per entry.
                    g_bEnteringBatchMode = false;
                    // synchronize batch settings with normal settings
                    syncFromSettings();
                }
            }
            else
            {
                // becomes invisible: leaving batch mode
                if (g_bStartBatchProcessing)
                {
                    // The hide comes from starting processing, so the loaded batch list stays for
                    // the conversion and the flag is consumed.
                    g_bStartBatchProcessing = false;
                }
                else
                {
                    //window not visible anymore
                    // leaving batch mode
                    mainWindow.ucConvertPhoto.menuDeleteAll_Click(null, null);
                    mainWindow.ucSettings.InitControl();
                    if (m_sPreviousInputPath != null)
                    {
                        // Rebuilds an item from the saved path, adds it back to the list views and
                        // selects it, giving back the single photo shown before batch mode.
                        PhotoFileListData.PhotoFileListItem listItem = mainWindow.ucConvertPhoto.GetPhotoItem(m_sPreviousInputPath);
                        mainWindow.ucConvertPhoto.AddItemToListViews(listItem);
                        mainWindow.ucConvertPhoto.listViewPhoto.SelectedItem = listItem;
                    }
                    // Cleared on every normal exit so the next entry starts fresh.
                    m_sPreviousInputPath = null;
                }
            }
        }

        private void button_AddFiles_Click(object sender, RoutedEventArgs e)
        {
            // The convert view's handlers are called with null sender and args, so they must not
            // depend on either.
            mainWindow.ucConvertPhoto.btnAddPhotos_Click(null, null);
        }

        private void button_AddFolder_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.ucConvertPhoto.btnOpenFolder_Click(null, null);
        }

        private void button_ClearBatch_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.ucConvertPhoto.menuDeleteAll_Click(null, null);
        }

        private void checkBox_RecurseSubdirectories_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Checked and Unchecked both copy the current IsChecked to the convert view's
                // subfolder box, keeping the two in step; the empty catch swallows failures such
                // as a null mainWindow.
                mainWindow.ucConvertPhoto.checkSubFolder.IsChecked = checkBox_RecurseSubdirectories.IsChecked;
            }
            catch
            {
            }
        }

        private void checkBox_RecurseSubdirectories_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                mainWindow.ucConvertPhoto.checkSubFolder.IsChecked = checkBox_RecurseSubdirectories.IsChecked;
            }
            catch
            {
            }
        }

        private void btn_StartBatchProcessing_Click(object sender, RoutedEventArgs e)
        {
            // Settings are copied out first so the conversion reads the batch panel's values.
            syncToSettings();
            mainWindow.ucConvertPhoto.btnStartPhotoConvert_Click(null, null);
        }

        /// <summary>
        /// Copy batch settings to main settings
        /// </summary>
        private void syncToSettings()
        {
            // Stored under HKCU at g_sAppRegKey\Settings; CreateSubKey opens or creates the key,
            // so the write also works on first run.
            string registryString = mainWindow.g_sAppRegKey + "\\Settings";
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(registryString);
            // Written as a 0/1 DWord and read back by syncFromSettings through IntToBool;
            // IsChecked.Value throws if the box is in the null state.
            key.SetValue("UseSourceDirs", BoolToInt(checkBox_UseSourceFolder.IsChecked.Value), Microsoft.Win32.RegistryValueKind.DWord);
            key.Close();

            // Values go straight into the other views' controls, and syncFromSettings copies the
            // same set in reverse, so a control added to one list also belongs in the other.
            mainWindow.ucSettings.comboFormat.SelectedIndex = this.comboFormat.SelectedIndex;
            mainWindow.ucSettings.jpegQualitySlider.Value = this.jpegQualitySlider.Value;
            mainWindow.ucSettings.checkBoxAudioSignal.IsChecked = this.checkBoxAudioSignal.IsChecked;
            mainWindow.ucSettings.checkBoxKeepDate.IsChecked = this.checkBoxKeepDate.IsChecked;
            mainWindow.ucSettings.radioAddNumber.IsChecked = this.radioAddNumber.IsChecked;
            mainWindow.ucSettings.radioAddCustom.IsChecked = this.radioAddCustom.IsChecked;
            mainWindow.ucSettings.radioKeepName.IsChecked = this.radioKeepName.IsChecked;
            mainWindow.ucSettings.txtCustomString.Text = this.txtCustomString.Text;

            mainWindow.ucConvertPhoto.TextboxConvertPath.Text = this.TextboxConvertPath.Text;
            mainWindow.ucConvertPhoto.qualitySlider.Value = this.qualitySlider.Value;
            mainWindow.ucConvertPhoto.checkAutoColor.IsChecked = this.checkAutoColor.IsChecked;
        }

        /// <summary>
        /// Copy main settings to batch settings
        /// </summary>
        private void syncFromSettings()
        {
            this.comboFormat.SelectedIndex = mainWindow.ucSettings.comboFormat.SelectedIndex;
            this.jpegQualitySlider.Value = mainWindow.ucSettings.jpegQualitySlider.Value;
            this.checkBoxAudioSignal.IsChecked = mainWindow.ucSettings.checkBoxAudioSignal.IsChecked;
            this.checkBoxKeepDate.IsChecked = mainWindow.ucSettings.checkBoxKeepDate.IsChecked;
            this.radioAddNumber.IsChecked = mainWindow.ucSettings.radioAddNumber.IsChecked;
            this.radioAddCustom.IsChecked = mainWindow.ucSettings.radioAddCustom.IsChecked;
            this.radioKeepName.IsChecked = mainWindow.ucSettings.radioKeepName.IsChecked;
            this.txtCustomString.Text = mainWindow.ucSettings.txtCustomString.Text;

            this.TextboxConvertPath.Text = mainWindow.ucConvertPhoto.TextboxConvertPath.Text;
            this.qualitySlider.Value = mainWindow.ucConvertPhoto.qualitySlider.Value;
            this.checkAutoColor.IsChecked = mainWindow.ucConvertPhoto.checkAutoColor.IsChecked;
            try
            {
                string registryString = mainWindow.g_sAppRegKey + "\\Settings";
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(registryString))
                {
                    // OpenSubKey returns null when the key is absent and GetValue returns null
                    // when the value is absent; either one makes the dereference or the int cast
                    // throw, and the catch falls back to unchecked.
                    int iUseSourceDirs = (int)key.GetValue("UseSourceDirs");
                    this.checkBox_UseSourceFolder.IsChecked = IntToBool(iUseSourceDirs);
                }
            }
            catch
            {
                this.checkBox_UseSourceFolder.IsChecked = false;
            }
        }

        private void checkBox_UseSourceFolder_Checked(object sender, RoutedEventArgs e)
        {
            // Hidden rather than Collapsed keeps the row's space, so the layout does not shift
            // when the target path is toggled.
            this.stack_TargetPath.Visibility = Visibility.Hidden;
        }

        private void checkBox_UseSourceFolder_Unchecked(object sender, RoutedEventArgs e)
        {
            this.stack_TargetPath.Visibility = Visibility.Visible;
        }

        private void LayoutRoot_DragOver(object sender, DragEventArgs e)
        {
            bool bFileIsCorrectType = false;

            // check list of files is something that the drop should accept.
            if (e.Data.GetDataPresent(DataFormats.FileDrop, true))
            {
                string[] rsFileNames = e.Data.GetData(DataFormats.FileDrop, true) as string[];
                foreach (string sFile in rsFileNames)
                {
                    // The drag is accepted if at least one file has an extension found in
                    // stdFileFilter, case-insensitively. "IMG_1.jpg" gives ".JPG" after
                    // upper-casing, which the upper-cased filter contains. The length check
                    // matters because an empty extension is contained in every string.
                    if (System.IO.Path.GetExtension(sFile).Length > 0 && stdFileFilter.ToUpperInvariant().Contains(System.IO.Path.GetExtension(sFile).ToUpperInvariant()))
                    {
                        bFileIsCorrectType = true;
                        break;
                    }
                }
            }
            else
            {
                // deny drops of any other data
                bFileIsCorrectType = false;
            }

            // Only rejection is set here; accepted drags keep their default effects.
            if (!bFileIsCorrectType)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
        }

        private void LayoutRoot_Drop(object sender, DragEventArgs e)
        {
            // The whole dropped list goes to addPhotos, including files that matched no extension
            // in DragOver.
            string[] rsFileNames = e.Data.GetData(DataFormats.FileDrop, true) as string[];

            mainWindow.ucConvertPhoto.addPhotos(rsFileNames);
        }
    } // class
} // namespace
