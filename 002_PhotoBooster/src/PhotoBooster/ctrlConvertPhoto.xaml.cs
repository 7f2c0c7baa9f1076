/*
 * Builds the control's output-profile choices from every *.xml file in stdProfilePath, and applies
 * the chosen profile to this control and to the batch-processing and settings panels on
 * mainWindow. LoadProfiles fills comboOutput with one item per file: the shown text is the
 * translated sName and the Tag is the full file path. It then calls LoadPhotoProfile, which
 * rereads the file behind comboOutput.SelectedIndex and refills the format, JPEG-quality and size
 * controls. AddSizeToProfile and DelSizeFromProfile edit the <resolution> list in that same file
 * and keep comboSize in the same order as its children. The six profile buttons only change the
 * selection and reapply the profile. The resize handlers hide controls below fixed widths, and the
 * view handlers record eViewType and eViewSize, which gridPreview_SizeChanged reads back.
 */
namespace PhotoBooster {
    public partial class ctrlConvertPhoto : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        /// <summary>
        /// Hides all six profile buttons first, so that after a reload only buttons that match a
        /// profile found on disk are shown again by the loop further down.
        /// </summary>
        private void LoadProfiles() {
            this.btnProfile1.Visibility = System.Windows.Visibility.Hidden;
            this.btnProfile2.Visibility = System.Windows.Visibility.Hidden;
            this.btnProfile3.Visibility = System.Windows.Visibility.Hidden;
            this.btnProfile4.Visibility = System.Windows.Visibility.Hidden;
            this.btnProfile5.Visibility = System.Windows.Visibility.Hidden;
            this.btnProfile6.Visibility = System.Windows.Visibility.Hidden;
            try {
                // Any exception from clearing is ignored, and the list is then rebuilt from the
                // files on disk.
                this.comboOutput.Items.Clear();
            }
            catch {
            }
            // stdProfilePath is joined to each file name by plain string concatenation, so it must
            // end with a directory separator, e.g. "profiles\" + "photo.xml" gives
            // "profiles\photo.xml".
            System.IO.DirectoryInfo directoryInfo = new System.IO.DirectoryInfo(this.stdProfilePath);
            if (!directoryInfo.Exists) {
                // The translated message is formatted with a newline as argument 0 and the folder
                // path as argument 1. On this branch comboOutput stays empty, every profile button
                // stays hidden and LoadPhotoProfile is not called.
                System.Windows.MessageBox.Show(string.Format(Ralbevel.Localization.TranslationManager.Instance.GetString("IDS_MSG_T2_FOLDER_NOT_FOUND"), System.Environment.NewLine, this.stdProfilePath));
            }
            else {
                // Each file's position in this array becomes its index in comboOutput, so it
                // decides which profile lands on which button. GetFiles does not promise a sorted
                // order.
                System.IO.FileInfo[] files = directoryInfo.GetFiles("*.xml");
                foreach (System.IO.FileInfo fileInfo in files) {
                    string profileFile = this.stdProfilePath + fileInfo.Name;
                    System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
                    // With no resolver, the document does not fetch external resources such as
                    // DTDs or external entities while it loads.
                    xmlDocument.XmlResolver = null;
                    xmlDocument.Load(profileFile);
                    System.Xml.XmlElement documentElement = xmlDocument.DocumentElement;
                    // The root element must carry an sName attribute. There is no catch around
                    // this read, so a missing attribute or a malformed file raises an exception
                    // out of LoadProfiles.
                    System.Xml.XmlNode xmlNode = documentElement.SelectSingleNode("@sName");
                    string profileName = xmlNode.Value;
                    try {
                        // sName is used as a translation key. If the lookup throws, the raw
                        // attribute text stays as the display name.
                        profileName = Ralbevel.Localization.TranslationManager.Instance.GetString(profileName ?? "");
                    }
                    catch {
                    }
                    // The Tag keeps the full path so that LoadPhotoProfile, AddSizeToProfile and
                    // DelSizeFromProfile can reload the same file later from the selected item.
                    System.Windows.Controls.ComboBoxItem comboBoxItem = new System.Windows.Controls.ComboBoxItem {
                        Content = profileName,
                        Tag = profileFile
                    };
                    this.comboOutput.Items.Add(comboBoxItem);
                }
                // Each reload starts from the first profile, whatever was selected before.
                this.comboOutput.SelectedIndex = 0;
                // Item j is shown on btnProfile(j+1) and txtProfile(j+1). The loop stops at the
                // first number that has no named button or text block. With three profiles,
                // buttons 1 to 3 get their names and become visible, while 4 to 6 stay hidden from
                // the start of the method.
                for (int j = 0; j < this.comboOutput.Items.Count; j = checked(j + 1)) {
                    int profileNumber = checked(j + 1);
                    string buttonName = "btnProfile" + profileNumber.ToString();
                    string textBlockName = "txtProfile" + profileNumber.ToString();
                    System.Windows.Controls.Button button = base.FindName(buttonName) as System.Windows.Controls.Button;
                    System.Windows.Controls.TextBlock textBlock = base.FindName(textBlockName) as System.Windows.Controls.TextBlock;
                    if (button == null || textBlock == null) {
                        break;
                    }
                    textBlock.Text = (string)((System.Windows.Controls.ComboBoxItem)this.comboOutput.Items[j]).Content;
                    button.Visibility = System.Windows.Visibility.Visible;
                }
                try {
                    // The tab caption shows the first profile's name. The try covers a folder that
                    // contains no *.xml files, where Items[0] would throw.
                    this.txtTabOutput.Text = (string)((System.Windows.Controls.ComboBoxItem)this.comboOutput.Items[0]).Content;
                }
                catch {
                }
                // Applies the first profile right away, so the format, quality and size controls
                // match the selection shown.
                this.LoadPhotoProfile();
            }
        }

        /// <summary>
        /// Applies the profile file behind the current comboOutput selection. Besides this control,
        /// it refills mainWindow.ucBatchProcessing and mainWindow.ucSettings, so mainWindow must
        /// already be set. Every call reads the file from disk again, so edits made by
        /// AddSizeToProfile and DelSizeFromProfile show up on the next call.
        /// </summary>
        private void LoadPhotoProfile() {
            if (this.comboOutput.Items.Count > 0) {
                // Relies on comboOutput holding only the ComboBoxItems added by LoadProfiles and
                // on a valid SelectedIndex. With no selection (-1), the indexer throws.
                string profileFile = (string)(this.comboOutput.Items[this.comboOutput.SelectedIndex] as System.Windows.Controls.ComboBoxItem).Tag;
                if (profileFile != null) {
                    System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
                    xmlDocument.XmlResolver = null;
                    xmlDocument.Load(profileFile);
                    System.Xml.XmlElement documentElement = xmlDocument.DocumentElement;
                    System.Xml.XmlNode xmlNode = documentElement.SelectSingleNode("@iEnhanceOffset");
                    // iEnhanceOffset is a required root attribute, parsed as a base-10 integer,
                    // e.g. "15" gives 15 and "-5" gives -5.
                    this.iEnhanceOffset = System.Convert.ToInt32(xmlNode.Value, 10);
                    try {
                        // All three format lists are emptied before refilling, so switching
                        // profiles replaces the entries instead of adding to them.
                        this.comboFormat.Items.Clear();
                        this.mainWindow.ucBatchProcessing.comboFormat.Items.Clear();
                        this.mainWindow.ucSettings.comboFormat.Items.Clear();
                    }
                    catch {
                    }
                    // Every attribute of <format> counts as one format value, in document order,
                    // and attribute names are ignored. <format a="JPEG" b="PNG"/> gives JPEG then
                    // PNG. Three separate items are built per value because one WPF element can
                    // have only one logical parent, so a single ComboBoxItem cannot sit in three
                    // combo boxes.
                    System.Xml.XmlElement xmlElement = (System.Xml.XmlElement)documentElement.SelectSingleNode("format");
                    string format = null;
                    for (int i = 0; i < xmlElement.Attributes.Count; i = checked(i + 1)) {
                        format = xmlElement.Attributes[i].Value;
                        System.Windows.Controls.ComboBoxItem comboBoxItem = new System.Windows.Controls.ComboBoxItem {
                            Content = format
                        };
                        System.Windows.Controls.ComboBoxItem comboBoxItem2 = new System.Windows.Controls.ComboBoxItem {
                            Content = format
                        };
                        System.Windows.Controls.ComboBoxItem comboBoxItem3 = new System.Windows.Controls.ComboBoxItem {
                            Content = format
                        };
                        if (format != null) {
                            this.comboFormat.Items.Add(comboBoxItem);
                            this.mainWindow.ucBatchProcessing.comboFormat.Items.Add(comboBoxItem2);
                            this.mainWindow.ucSettings.comboFormat.Items.Add(comboBoxItem3);
                        }
                    }
                    // All three format lists start on the profile's first format.
                    this.comboFormat.SelectedIndex = 0;
                    this.mainWindow.ucBatchProcessing.comboFormat.SelectedIndex = 0;
                    this.mainWindow.ucSettings.comboFormat.SelectedIndex = 0;
                    // Both JPEG quality bounds are required root attributes, parsed like
                    // iEnhanceOffset.
                    System.Xml.XmlNode minJpegQualityNode = documentElement.SelectSingleNode("@iMinJpegQuality");
                    int minJpegQuality = System.Convert.ToInt32(minJpegQualityNode.Value, 10);
                    System.Xml.XmlNode maxJpegQualityNode = documentElement.SelectSingleNode("@iMaxJpegQuality");
                    int maxJpegQuality = System.Convert.ToInt32(maxJpegQualityNode.Value, 10);
                    // Both sliders get the profile's range. Only the settings slider's value is
                    // moved to the maximum; the batch slider keeps its value, which WPF coerces
                    // into the new Minimum..Maximum range.
                    this.mainWindow.ucSettings.jpegQualitySlider.Minimum = minJpegQuality;
                    this.mainWindow.ucBatchProcessing.jpegQualitySlider.Minimum = minJpegQuality;
                    this.mainWindow.ucSettings.jpegQualitySlider.Maximum = maxJpegQuality;
                    this.mainWindow.ucBatchProcessing.jpegQualitySlider.Maximum = maxJpegQuality;
                    this.mainWindow.ucSettings.jpegQualitySlider.Value = maxJpegQuality;
                    try {
                        // The size list is rebuilt from scratch for the newly selected profile.
                        this.comboSize.Items.Clear();
                    }
                    catch {
                    }
                    System.Xml.XmlNode resolutionNode = documentElement.SelectSingleNode("resolution");
                    // Enumerating an XmlNode walks its child nodes. Each child's InnerText becomes
                    // one size entry, e.g. "1280 x 720", in the same order as the file.
                    // DelSizeFromProfile relies on that order.
                    foreach (System.Xml.XmlNode sizeNode in resolutionNode) {
                        System.Windows.Controls.ComboBoxItem sizeItem = new System.Windows.Controls.ComboBoxItem();
                        sizeItem.Content = sizeNode.InnerText;
                        this.comboSize.Items.Add(sizeItem);
                    }
                    // Selects the last size. With no sizes this is -1, which means no selection.
                    this.comboSize.SelectedIndex = checked(this.comboSize.Items.Count - 1);
                    // bDefaultResize is optional. "1" ticks the resize box, any other value clears
                    // it and shows "-" as the output size, and a missing attribute leaves the box
                    // as it was.
                    System.Xml.XmlNode defaultResizeNode = documentElement.SelectSingleNode("@bDefaultResize");
                    if (defaultResizeNode != null) {
                        if (defaultResizeNode.Value == "1") {
                            this.checkChangeDisplaysize.IsChecked = true;
                        }
                        else {
                            this.checkChangeDisplaysize.IsChecked = false;
                            this.txtTabOutputSize.Text = "-";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends the current iNewWidth by iNewHeight to the selected profile's file and to
        /// comboSize. Nothing happens while either dimension is 0. Equal sizes are not checked for,
        /// so the same size can be stored twice.
        /// </summary>
        private void AddSizeToProfile() {
            if (this.iNewWidth != 0 && this.iNewHeight != 0) {
                string profileFile = (string)(this.comboOutput.Items[this.comboOutput.SelectedIndex] as System.Windows.Controls.ComboBoxItem).Tag;
                if (profileFile != null) {
                    System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
                    xmlDocument.XmlResolver = null;
                    xmlDocument.Load(profileFile);
                    System.Xml.XmlElement documentElement = xmlDocument.DocumentElement;
                    System.Xml.XmlNode xmlNode = documentElement.SelectSingleNode("resolution");
                    // The new child is named WH_SIZE with no namespace. LoadPhotoProfile reads any
                    // child of <resolution>, whatever its name.
                    System.Xml.XmlNode sizeNode = xmlDocument.CreateNode(System.Xml.XmlNodeType.Element, "WH_SIZE", null);
                    // Produces the same text format that LoadPhotoProfile shows, e.g. width 1280
                    // and height 720 give "1280 x 720".
                    string sizeText = string.Concat(new object[] {
                        this.iNewWidth,
                        " x ",
                        this.iNewHeight
                    });
                    sizeNode.InnerText = sizeText;
                    xmlNode.AppendChild(sizeNode);
                    // The whole document is written back over the profile file. No copy is kept in
                    // memory between calls.
                    xmlDocument.Save(profileFile);
                    System.Windows.Controls.ComboBoxItem comboBoxItem = new System.Windows.Controls.ComboBoxItem {
                        Content = sizeText
                    };
                    // Adding at the end mirrors AppendChild, so combo index i still matches the
                    // i-th child of <resolution>.
                    this.comboSize.Items.Add(comboBoxItem);
                    this.comboSize.SelectedIndex = checked(this.comboSize.Items.Count - 1);
                }
            }
        }

        /// <summary>
        /// Removes the selected size from both the profile file and comboSize by the same index, so
        /// it depends on combo order matching child order. With sizes A, B, C and B selected (index
        /// 1), B is removed from both, and the selection moves to the new last entry, C.
        /// </summary>
        private void DelSizeFromProfile() {
            string profileFile = (string)(this.comboOutput.Items[this.comboOutput.SelectedIndex] as System.Windows.Controls.ComboBoxItem).Tag;
            if (profileFile != null) {
                System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(profileFile);
                System.Xml.XmlElement documentElement = xmlDocument.DocumentElement;
                System.Xml.XmlNode xmlNode = documentElement.SelectSingleNode("resolution");
                // The child to remove is picked by position in ChildNodes, not by matching its
                // text.
                xmlNode.RemoveChild(xmlNode.ChildNodes[this.comboSize.SelectedIndex]);
                xmlDocument.Save(profileFile);
                this.comboSize.Items.RemoveAt(this.comboSize.SelectedIndex);
                // After deleting the only remaining size, this sets -1, meaning nothing is
                // selected.
                this.comboSize.SelectedIndex = checked(this.comboSize.Items.Count - 1);
            }
        }

        /// <summary>
        /// Each profile button selects a fixed comboOutput index, guarded by the item count, so a
        /// click with too few profiles does nothing. SelectedIndex must be set before
        /// LoadPhotoProfile, because that method reads the file from the current selection.
        /// </summary>
        private void btnProfile1_Click(object sender, System.Windows.RoutedEventArgs e) {
            if (this.comboOutput.Items.Count > 0) {
                this.comboOutput.SelectedIndex = 0;
                this.LoadPhotoProfile();
                // The clicked profile's label gets the ARGB colour (255,223,136,21), and the other
                // five labels are reset to opaque white.
                this.txtProfile1.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, 223, 136, 21));
                this.txtProfile2.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtProfile3.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtProfile4.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtProfile5.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtProfile6.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtTabOutput.Text = (string)((System.Windows.Controls.ComboBoxItem)this.comboOutput.Items[0]).Content;
                // Runs the photo list's selection handler with null arguments to refresh the view
                // with the new profile, so that handler must accept null sender and args.
                this.listViewPhoto_SelectionChanged(null, null);
            }
        }

        /// <summary>
        /// Same steps as btnProfile1_Click, for index 1. It needs at least two profiles.
        /// </summary>
        private void btnProfile2_Click(object sender, System.Windows.RoutedEventArgs e) {
            if (this.comboOutput.Items.Count > 1) {
                this.comboOutput.SelectedIndex = 1;
                this.LoadPhotoProfile();
                this.txtProfile2.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, 223, 136, 21));
                this.txtProfile1.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtProfile3.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtProfile4.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtProfile5.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtProfile6.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtTabOutput.Text = (string)((System.Windows.Controls.ComboBoxItem)this.comboOutput.Items[1]).Content;
                this.listViewPhoto_SelectionChanged(null, null);
            }
        }

        /// <summary>
        /// Same steps as btnProfile1_Click, for index 2. It needs at least three profiles.
        /// </summary>
        private void btnProfile3_Click(object sender, System.Windows.RoutedEventArgs e) {
            if (this.comboOutput.Items.Count > 2) {
                this.comboOutput.SelectedIndex = 2;
                this.LoadPhotoProfile();
                this.txtProfile3.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, 223, 136, 21));
                this.txtProfile2.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtProfile1.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtProfile4.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtProfile5.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtProfile6.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtTabOutput.Text = (string)((System.Windows.Controls.ComboBoxItem)this.comboOutput.Items[2]).Content;
                this.listViewPhoto_SelectionChanged(null, null);
            }
        }

        /// <summary>
        /// Same steps as btnProfile1_Click, for index 3. It needs at least four profiles.
        /// </summary>
        private void btnProfile4_Click(object sender, System.Windows.RoutedEventArgs e) {
            if (this.comboOutput.Items.Count > 3) {
                this.comboOutput.SelectedIndex = 3;
                this.LoadPhotoProfile();
                this.txtProfile4.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, 223, 136, 21));
                this.txtProfile2.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtProfile3.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtProfile1.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtProfile5.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtProfile6.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtTabOutput.Text = (string)((System.Windows.Controls.ComboBoxItem)this.comboOutput.Items[3]).Content;
                this.listViewPhoto_SelectionChanged(null, null);
            }
        }

        /// <summary>
        /// Same steps as btnProfile1_Click, for index 4. It needs at least five profiles.
        /// </summary>
        private void btnProfile5_Click(object sender, System.Windows.RoutedEventArgs e) {
            if (this.comboOutput.Items.Count > 4) {
                this.comboOutput.SelectedIndex = 4;
                this.LoadPhotoProfile();
                this.txtProfile5.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, 223, 136, 21));
                this.txtProfile2.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtProfile3.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtProfile4.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtProfile1.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtProfile6.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtTabOutput.Text = (string)((System.Windows.Controls.ComboBoxItem)this.comboOutput.Items[4]).Content;
                this.listViewPhoto_SelectionChanged(null, null);
            }
        }

        /// <summary>
        /// Same steps as btnProfile1_Click, for index 5. It needs at least six profiles.
        /// </summary>
        private void btnProfile6_Click(object sender, System.Windows.RoutedEventArgs e) {
            if (this.comboOutput.Items.Count > 5) {
                this.comboOutput.SelectedIndex = 5;
                this.LoadPhotoProfile();
                this.txtProfile6.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, 223, 136, 21));
                this.txtProfile2.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtProfile3.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtProfile4.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtProfile5.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtProfile1.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
                this.txtTabOutput.Text = (string)((System.Windows.Controls.ComboBoxItem)this.comboOutput.Items[5]).Content;
                this.listViewPhoto_SelectionChanged(null, null);
            }
        }

        /// <summary>
        /// Sheds preview controls as the grid narrows, using fixed thresholds that are checked
        /// separately. At a width of 300, the auto-colour box and the compare toggle are hidden and
        /// the zoom stack is shown.
        /// </summary>
        private void gridPreview_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e) {
            if (this.gridPreview.ActualWidth <= 360.0) {
                this.checkAutoColorSingle.Visibility = System.Windows.Visibility.Hidden;
            }
            else {
                this.checkAutoColorSingle.Visibility = System.Windows.Visibility.Visible;
            }
            // Above 310, the compare toggle reappears only in Single view. stackSingleEnhance is
            // hidden here but is not made visible again by this handler.
            if (this.gridPreview.ActualWidth <= 310.0) {
                this.btnToggleCompare.Visibility = System.Windows.Visibility.Hidden;
                this.stackSingleEnhance.Visibility = System.Windows.Visibility.Hidden;
            }
            else if (this.eViewType == ctrlConvertPhoto.ViewType.Single) {
                this.btnToggleCompare.Visibility = System.Windows.Visibility.Visible;
            }
            if (this.gridPreview.ActualWidth <= 240.0) {
                this.stackZoom.Visibility = System.Windows.Visibility.Hidden;
            }
            else {
                this.stackZoom.Visibility = System.Windows.Visibility.Visible;
            }
            // At 200 or less the whole preview fades out. stackBtnZoom and stackEdit are not shown
            // again by this handler when the grid widens.
            if (this.gridPreview.ActualWidth <= 200.0) {
                this.stackBtnZoom.Visibility = System.Windows.Visibility.Hidden;
                this.stackEdit.Visibility = System.Windows.Visibility.Hidden;
                // Checking for exactly 1.0 or 0.0 means a storyboard starts only from a fully
                // opaque or fully transparent state, so size events that arrive during a fade do
                // not restart it.
                if (this.gridPreview.Opacity == 1.0) {
                    ((System.Windows.Media.Animation.Storyboard)this.FindResource("TimelineViewOut")).Begin(this);
                }
            }
            else if (this.gridPreview.Opacity == 0.0) {
                ((System.Windows.Media.Animation.Storyboard)this.FindResource("TimelineViewIn")).Begin(this);
            }
            // Reapplies the current size mode so that image stretch and scrollbars match the new
            // grid size. These handlers only set the same mode again, so at most one branch has
            // any effect.
            if (this.eViewSize == ctrlConvertPhoto.ViewSize.Full) {
                this.btnViewFullSize_Click(null, null);
            }
            if (this.eViewSize == ctrlConvertPhoto.ViewSize.Fill) {
                this.btnViewFillSize_Click(null, null);
            }
            if (this.eViewSize == ctrlConvertPhoto.ViewSize.Fit) {
                this.btnViewFitSize_Click(null, null);
            }
        }

        /// <summary>
        /// Hides list-area controls as the grid narrows. Controls that are Collapsed are left
        /// alone, so resizing never shows a control that was collapsed elsewhere. At a width of
        /// 300, the subfolder box and camera button are hidden and the folder button stays visible.
        /// </summary>
        private void gridListview_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e) {
            if (this.gridListview.ActualWidth <= 360.0) {
                if (this.checkSubFolder.Visibility != System.Windows.Visibility.Collapsed) {
                    this.checkSubFolder.Visibility = System.Windows.Visibility.Hidden;
                }
            }
            else if (this.checkSubFolder.Visibility != System.Windows.Visibility.Collapsed) {
                this.checkSubFolder.Visibility = System.Windows.Visibility.Visible;
            }
            if (this.gridListview.ActualWidth <= 290.0) {
                if (this.btnOpenFolder.Visibility != System.Windows.Visibility.Collapsed) {
                    this.btnOpenFolder.Visibility = System.Windows.Visibility.Hidden;
                }
            }
            else if (this.btnOpenFolder.Visibility != System.Windows.Visibility.Collapsed) {
                this.btnOpenFolder.Visibility = System.Windows.Visibility.Visible;
            }
            if (this.gridListview.ActualWidth <= 320.0) {
                if (this.btnOpenCamera.Visibility != System.Windows.Visibility.Collapsed) {
                    this.btnOpenCamera.Visibility = System.Windows.Visibility.Hidden;
                }
            }
            else if (this.btnOpenCamera.Visibility != System.Windows.Visibility.Collapsed) {
                this.btnOpenCamera.Visibility = System.Windows.Visibility.Visible;
            }
            if (this.gridListview.ActualWidth <= 200.0) {
                // Same fade logic as the preview grid: it fades out at 200 or less, and fades in
                // only when the grid is fully transparent.
                if (this.gridListview.Opacity == 1.0) {
                    ((System.Windows.Media.Animation.Storyboard)this.FindResource("TimelineListOut")).Begin(this);
                }
            }
            else if (this.gridListview.Opacity == 0.0) {
                ((System.Windows.Media.Animation.Storyboard)this.FindResource("TimelineListIn")).Begin(this);
            }
        }

        /// <summary>
        /// Shows only the single compare grid and stores Single in eViewType.
        /// gridPreview_SizeChanged checks that value before showing the compare toggle again.
        /// </summary>
        public void btnViewCompare_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.eViewType = ctrlConvertPhoto.ViewType.Single;
            this.gridCompareView.Visibility = System.Windows.Visibility.Visible;
            this.gridDualView.Visibility = System.Windows.Visibility.Hidden;
            this.gridSplitView.Visibility = System.Windows.Visibility.Hidden;
            this.btnToggleCompare.Visibility = System.Windows.Visibility.Visible;
            this.txtTabView.Text = Ralbevel.Localization.TranslationManager.Instance.GetString("IDS_MNU_T0_SINGLE_VIEW");
        }

        /// <summary>
        /// Shows only the dual grid. The compare toggle is hidden because it applies only to Single
        /// view.
        /// </summary>
        public void btnViewDual_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.eViewType = ctrlConvertPhoto.ViewType.Dual;
            this.gridCompareView.Visibility = System.Windows.Visibility.Hidden;
            this.gridDualView.Visibility = System.Windows.Visibility.Visible;
            this.gridSplitView.Visibility = System.Windows.Visibility.Hidden;
            this.btnToggleCompare.Visibility = System.Windows.Visibility.Hidden;
            this.txtTabView.Text = Ralbevel.Localization.TranslationManager.Instance.GetString("IDS_MNU_T0_VIEW_DUAL");
        }

        /// <summary>
        /// Shows only the split grid, and hides the compare toggle as Dual view does.
        /// </summary>
        public void btnViewSplit_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.eViewType = ctrlConvertPhoto.ViewType.Split;
            this.gridCompareView.Visibility = System.Windows.Visibility.Hidden;
            this.gridDualView.Visibility = System.Windows.Visibility.Hidden;
            this.gridSplitView.Visibility = System.Windows.Visibility.Visible;
            this.btnToggleCompare.Visibility = System.Windows.Visibility.Hidden;
            this.txtTabView.Text = Ralbevel.Localization.TranslationManager.Instance.GetString("IDS_MNU_T0_SPLIT_VIEW");
        }

        /// <summary>
        /// Full size: scrollbars are Hidden, so content can be larger than the viewport without
        /// visible bars. Previews use Stretch.None, so they keep their own pixel size, while
        /// originals use Fill. Called again by gridPreview_SizeChanged on each resize while this
        /// mode is active.
        /// </summary>
        public void btnViewFullSize_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.eViewSize = ctrlConvertPhoto.ViewSize.Full;
            this.txtTabViewSize.Text = Ralbevel.Localization.TranslationManager.Instance.GetString("IDS_MNU_T0_VIEW_FULLSIZE");
            this.scrollListPreview.HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Hidden;
            this.scrollListPreview.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Hidden;
            this.scrollListOriginal.HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Hidden;
            this.scrollListOriginal.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Hidden;
            this.scrollDualPreview.HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Hidden;
            this.scrollDualPreview.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Hidden;
            this.scrollDualOriginal.HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Hidden;
            this.scrollDualOriginal.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Hidden;
            this.scrollSplitPreview.HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Hidden;
            this.scrollSplitPreview.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Hidden;
            this.scrollSplitOriginal.HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Hidden;
            this.scrollSplitOriginal.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Hidden;
            this.imgSingleOriginal.Stretch = System.Windows.Media.Stretch.Fill;
            this.imgSinglePreview.Stretch = System.Windows.Media.Stretch.None;
            this.imgDualOriginal.Stretch = System.Windows.Media.Stretch.Fill;
            this.imgDualPreview.Stretch = System.Windows.Media.Stretch.None;
            this.imgSplitOriginal.Stretch = System.Windows.Media.Stretch.Fill;
            this.imgSplitPreview.Stretch = System.Windows.Media.Stretch.None;
            // NaN means Auto size in WPF. It clears any explicit width or height, so each image
            // sizes from its source and its Stretch mode.
            this.imgSingleOriginal.Width = double.NaN;
            this.imgSingleOriginal.Height = double.NaN;
            this.imgSinglePreview.Width = double.NaN;
            this.imgSinglePreview.Height = double.NaN;
            this.imgDualOriginal.Width = double.NaN;
            this.imgDualOriginal.Height = double.NaN;
            this.imgDualPreview.Width = double.NaN;
            this.imgDualPreview.Height = double.NaN;
            this.imgSplitOriginal.Width = double.NaN;
            this.imgSplitOriginal.Height = double.NaN;
            this.imgSplitPreview.Width = double.NaN;
            this.imgSplitPreview.Height = double.NaN;
        }

        /// <summary>
        /// Fill: Disabled scrollbars make each scroll viewer limit its content to the viewport, and
        /// UniformToFill keeps the aspect ratio while covering it fully, cropping what overflows.
        /// Every image in all three views gets the same stretch.
        /// </summary>
        public void btnViewFillSize_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.eViewSize = ctrlConvertPhoto.ViewSize.Fill;
            this.txtTabViewSize.Text = Ralbevel.Localization.TranslationManager.Instance.GetString("IDS_MNU_T0_VIEW_FILLSIZE");
            this.scrollListPreview.HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Disabled;
            this.scrollListPreview.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Disabled;
            this.scrollListOriginal.HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Disabled;
            this.scrollListOriginal.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Disabled;
            this.scrollDualPreview.HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Disabled;
            this.scrollDualPreview.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Disabled;
            this.scrollDualOriginal.HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Disabled;
            this.scrollDualOriginal.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Disabled;
            this.scrollSplitPreview.HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Disabled;
            this.scrollSplitPreview.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Disabled;
            this.scrollSplitOriginal.HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Disabled;
            this.scrollSplitOriginal.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Disabled;
            this.imgSingleOriginal.Stretch = System.Windows.Media.Stretch.UniformToFill;
            this.imgSinglePreview.Stretch = System.Windows.Media.Stretch.UniformToFill;
            this.imgDualOriginal.Stretch = System.Windows.Media.Stretch.UniformToFill;
            this.imgDualPreview.Stretch = System.Windows.Media.Stretch.UniformToFill;
            this.imgSplitOriginal.Stretch = System.Windows.Media.Stretch.UniformToFill;
            this.imgSplitPreview.Stretch = System.Windows.Media.Stretch.UniformToFill;
            // Sizes are reset to Auto, as in full-size mode, so the viewport alone decides how
            // large each image is drawn.
            this.imgSingleOriginal.Width = double.NaN;
            this.imgSingleOriginal.Height = double.NaN;
            this.imgSinglePreview.Width = double.NaN;
            this.imgSinglePreview.Height = double.NaN;
            this.imgDualOriginal.Width = double.NaN;
            this.imgDualOriginal.Height = double.NaN;
            this.imgDualPreview.Width = double.NaN;
            this.imgDualPreview.Height = double.NaN;
            this.imgSplitOriginal.Width = double.NaN;
            this.imgSplitOriginal.Height = double.NaN;
            this.imgSplitPreview.Width = double.NaN;
            this.imgSplitPreview.Height = double.NaN;
        }
    }
}
