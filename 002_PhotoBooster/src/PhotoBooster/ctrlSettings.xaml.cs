/*
 * Settings panel of the main window that mirrors its controls to values under HKEY_CURRENT_USER,
 * in the Settings subkey of the main window's g_sAppRegKey. InitControl loads the stored values
 * into the controls and writes defaults back to the registry when a value cannot be read.
 * saveSettings, run by the Save button, writes every control back. Both buttons then ask the main
 * window to fade the panel out. The control also shows or hides the JPEG quality section with the
 * chosen format, and can restore the bundled photo profiles into the user's application-data
 * folder.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

using Ralbevel.Localization;

namespace PhotoBooster
{
    /// <summary>
    /// Interaction logic for ctrlSettings.xaml
    /// </summary>
    public partial class ctrlSettings : UserControl
    {
        /// <summary>
        /// Set once in the constructor and dereferenced by every handler here, so the control works
        /// only while the main window is a Window1.
        /// </summary>
        Window1 mainWindow = null;

        public ctrlSettings()
        {
            InitializeComponent();

            mainWindow = Application.Current.MainWindow as Window1;
            // Set the datacontext of this control.
            this.DataContext = new Ralbevel.Localization.LanguageViewModel();
        }


        public void InitControl()
        {

            // CreateSubKey opens the key or creates it when absent, so on a first run the key is
            // empty and the reads below end in the catch blocks.
            string appRegKey = mainWindow.g_sAppRegKey + "\\Settings";
            RegistryKey rk = Registry.CurrentUser.CreateSubKey(appRegKey);

            // GetValue returns null for a missing value, and unboxing null to int throws, so any
            // missing or non-DWORD entry sends this section to the catch.
            try
            {
                // Section GENERAL
                checkBoxStartMaximized.IsChecked = IntToBool((int)rk.GetValue("AutoMaximize"));
                
                checkBoxAutoUpdate.IsChecked = IntToBool((int)rk.GetValue("AutoUpdate"));

            }
            catch
            {
                // Both values are reset even if one was read successfully. The defaults go to the
                // registry only, so the checkboxes keep their current state until the values are
                // next read.
                rk.SetValue("AutoMaximize", 0, RegistryValueKind.DWord);
                rk.SetValue("AutoUpdate", 1, RegistryValueKind.DWord);
            }

            // path cannot be null
            // if no path in registry, set picture-folder as default

            try
            {
                // Section CONVERT
                comboFormat.SelectedIndex = (int)rk.GetValue("Format");
                // One missing value abandons the rest of this section, the convert path below
                // included, and the catch rewrites all eleven values.
                jpegQualitySlider.Value = (int)rk.GetValue("Jpeg");

                checkBoxAudioSignal.IsChecked = IntToBool((int)rk.GetValue("AudioSignal"));

                checkBoxKeepDate.IsChecked = IntToBool((int)rk.GetValue("KeepDate"));

                checkBoxUseSourceFolder.IsChecked = IntToBool((int)rk.GetValue("UseSourceFolder"));

                radioAddNumber.IsChecked = IntToBool((int)rk.GetValue("AddNumber"));


                radioAddCustom.IsChecked = IntToBool((int)rk.GetValue("AddCustom"));

                radioKeepName.IsChecked = IntToBool((int)rk.GetValue("KeepName"));

                try
                {
                    // The inner try keeps a non-string value here from resetting the whole
                    // section.
                    txtCustomString.Text = (string)rk.GetValue("CustomString");
                }
                catch { }

                radioUseBlackBorder.IsChecked = IntToBool((int)rk.GetValue("UseBlackBorder"));

                radioUseWhiteBorder.IsChecked = IntToBool((int)rk.GetValue("UseWhiteBorder"));


                try
                {
                    // The convert path is kept in a separate Photo subkey, which is created on
                    // demand.
                    mainWindow.ucConvertPhoto.TextboxConvertPath.Text = (string)Registry.CurrentUser.CreateSubKey(mainWindow.g_sAppRegKey + "\\Photo").GetValue("Path");
                }
                catch
                {
                    // If the read fails, the path falls back to the user's Pictures folder.
                    mainWindow.ucConvertPhoto.TextboxConvertPath.Text = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
                }

                // An empty stored path also falls back to the Pictures folder.
                if (mainWindow.ucConvertPhoto.TextboxConvertPath.Text.Equals(string.Empty))
                {
                    mainWindow.ucConvertPhoto.TextboxConvertPath.Text = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
                }
            }
            catch
            {
                // Format and Jpeg take whatever the combo box and slider hold at this moment,
                // while the other values get fixed defaults. The controls themselves are not
                // changed.
                rk.SetValue("Format", comboFormat.SelectedIndex, RegistryValueKind.DWord);
                rk.SetValue("Jpeg", jpegQualitySlider.Value, RegistryValueKind.DWord);
                rk.SetValue("AudioSignal", 0, RegistryValueKind.DWord);
                rk.SetValue("KeepDate", 0, RegistryValueKind.DWord);
                rk.SetValue("UseSourceFolder", 1, RegistryValueKind.DWord);
                rk.SetValue("AddNumber", 1, RegistryValueKind.DWord);
                rk.SetValue("AddCustom", 0, RegistryValueKind.DWord);
                rk.SetValue("KeepName", 0, RegistryValueKind.DWord);
                rk.SetValue("CustomString", txtCustomString.Text);
                rk.SetValue("UseBlackBorder", 1, RegistryValueKind.DWord);
                rk.SetValue("UseWhiteBorder", 0, RegistryValueKind.DWord);
            }
            rk.Close();
        }


        public void CloseControl()
        {}


        private void comboFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // if jpegQualityStackPanel is not assigned all is fine is this function is executed before initializing the Dialog.
                if ((stackJpegQuality != null) && (comboFormat.SelectedIndex >= 0) && (comboFormat.SelectedIndex < comboFormat.Items.Count))
                {
                    // Content must be a string; otherwise the cast throws and the catch leaves the
                    // visibility as it was.
                    string strFormat = (string)((ComboBoxItem)comboFormat.Items[comboFormat.SelectedIndex]).Content;
                    strFormat = strFormat.ToUpper();

                    // ToUpper makes the test ignore case, so "jpg" and "Jpg" both keep the quality
                    // panel visible.
                    if(!strFormat.Contains("JPG"))
                    {
                        stackJpegQuality.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        stackJpegQuality.Visibility = Visibility.Visible;
                    }
                }
            }
            catch { }
        }
        
        /// <summary>
        /// Any nonzero value, not only 1, counts as true.
        /// </summary>
        private bool IntToBool(int i)
        {
            if(i == 0)
            {
                return false;
            }
            return true;
        }
        private int BoolToInt(bool b)
        {
            if(b == false)
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// The registry is left untouched, and nothing here reloads the controls, so unsaved edits
        /// remain in them.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.fadeInSettings(false);
        }
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            saveSettings();
            mainWindow.fadeInSettings(false);
        }

        /// <summary>
        /// Mirrors InitControl key by key. Each (bool) cast needs IsChecked to hold true or false
        /// rather than null.
        /// </summary>
        private void saveSettings()
        {
            string appRegKey = mainWindow.g_sAppRegKey + "\\Settings";
            RegistryKey rk = Registry.CurrentUser.CreateSubKey(appRegKey);

            rk.SetValue("AutoMaximize", BoolToInt((bool)checkBoxStartMaximized.IsChecked), RegistryValueKind.DWord);
            rk.SetValue("AutoUpdate", BoolToInt((bool)checkBoxAutoUpdate.IsChecked), RegistryValueKind.DWord);

            rk.SetValue("Format", comboFormat.SelectedIndex, RegistryValueKind.DWord);
            rk.SetValue("Jpeg", jpegQualitySlider.Value, RegistryValueKind.DWord);

            rk.SetValue("AudioSignal", BoolToInt((bool)checkBoxAudioSignal.IsChecked), RegistryValueKind.DWord);
            rk.SetValue("KeepDate", BoolToInt((bool)checkBoxKeepDate.IsChecked), RegistryValueKind.DWord);
            rk.SetValue("UseSourceFolder", BoolToInt((bool)checkBoxUseSourceFolder.IsChecked), RegistryValueKind.DWord);



            // Each radio button is written as its own 1/0 value, so InitControl can restore
            // whichever one was checked.
            if ((bool)radioAddNumber.IsChecked)
            {
                rk.SetValue("AddNumber", 1, RegistryValueKind.DWord);
            }
            else
            {
                rk.SetValue("AddNumber", 0, RegistryValueKind.DWord);
            }

            if ((bool)radioAddCustom.IsChecked)
            {
                rk.SetValue("AddCustom", 1, RegistryValueKind.DWord);
            }
            else
            {
                rk.SetValue("AddCustom", 0, RegistryValueKind.DWord);
            }

            if ((bool)radioKeepName.IsChecked)
            {
                rk.SetValue("KeepName", 1, RegistryValueKind.DWord);
            }
            else
            {
                rk.SetValue("KeepName", 0, RegistryValueKind.DWord);
            }

            // Written without a value kind, so it is stored as a string value, matching the
            // (string) read in InitControl.
            rk.SetValue("CustomString", txtCustomString.Text);


            if ((bool)radioUseBlackBorder.IsChecked)
            {
                rk.SetValue("UseBlackBorder", 1, RegistryValueKind.DWord);
            }
            else
            {
                rk.SetValue("UseBlackBorder", 0, RegistryValueKind.DWord);
            }

            if ((bool)radioUseWhiteBorder.IsChecked)
            {
                rk.SetValue("UseWhiteBorder", 1, RegistryValueKind.DWord);
            }
            else
            {
                rk.SetValue("UseWhiteBorder", 0, RegistryValueKind.DWord);
            }
            rk.Close();

        }

        /// <summary>
        /// Copies the bundled profile XML files from the install folder into the per-user profile
        /// folder, restoring the shipped versions.
        /// </summary>
        private void btnResetProfiles_Click(object sender, RoutedEventArgs e)
        {
            // Generate path for photo profiles
            string strSearchPath = AppDomain.CurrentDomain.BaseDirectory;
            strSearchPath += "Profiles\\Photo\\";

            // if we do not find the path nothing to do
            DirectoryInfo SearchDir = new DirectoryInfo(strSearchPath);
            // If the bundled folder is missing, the button does nothing and shows no message.
            if (!SearchDir.Exists) return;


            // check whether the application data\{company name}\{app name}\ directory structure exists
            // create if needed, That location is assigned to strWriteDirectoryPath
            string strApplicationData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);

            AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyTitleAttribute));
            AssemblyCompanyAttribute companyAttribute = (AssemblyCompanyAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyCompanyAttribute));

            // The company and title attributes of the running assembly name the folders, giving
            // application data\company\title\Profiles\Photo\.
            string strWriteDirectoryPath = strApplicationData + "\\" + companyAttribute.Company + "\\" + titleAttribute.Title + "\\Profiles\\Photo\\";
            DirectoryInfo WriteDir = new DirectoryInfo(strWriteDirectoryPath);
            if (!WriteDir.Exists)
            {
                // Create also creates any missing parent folders.
                WriteDir.Create();
            }

            // copy into an array the directory listing with the files of the included profiles
            FileInfo[] files = SearchDir.GetFiles("*.xml");

            // copy each file to the writable directory, overwriting an existing one.
            foreach (FileInfo fi in files)
            {
                string sFileToCopy = strSearchPath + fi.Name;
                string sFileDestination = strWriteDirectoryPath + fi.Name;

                // Overwrite is true, so user profiles with the same name are replaced, while
                // target files with no bundled counterpart stay.
                System.IO.File.Copy(sFileToCopy, sFileDestination, true);
            }

            // Shown only after every copy has succeeded, because a failing copy throws out of the
            // handler first.
            wndMessage msg = new wndMessage(TranslationManager.Instance.GetString("IDS_MSG_T0_PROFILE_RESET"));
            msg.ShowDialog();
        }
    }
}
