using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Windows.Forms;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Media;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using LibPPImageProcessor;


namespace PhotoBooster
{
    /// <summary>
    /// Interaction logic for ctrlConvertPhoto.xaml
    /// </summary>
    public partial class ctrlConvertPhoto : System.Windows.Controls.UserControl
    {


        #region " Background-Thread: Preview enhancement "

        /// <summary>
        /// This builds the preview bitmap on a background thread. It loads sCurImagePath, rotates
        /// it by iCurAngle, both as passed when the worker started, enhances it when
        /// bEnhanceSingle or bEnhanceAll is set, and converts it to a frozen BitmapSource in
        /// e.Result. Any early return leaves e.Result null. Exceptions reaching the outer catch
        /// store their message in sErrorMsgEnhance.
        /// </summary>
        private void bgEnhance_DoWork(object sender, DoWorkEventArgs e)
        {
            object[] args = (object[])e.Argument;

            #region " Enhance current image "
            if ((bEnhanceSingle) || (bEnhanceAll))
            {


                // Variable initialisieren
                HDX4ImageProcessorLoader oIPPLoader = null;
                CPPImageProcessor oIPPClass         = null;
                IPPImageNaturalEnhancer oEnhancer   = null;
                IPPImageRotation oRotate            = null;
                IPPResizerFilter oResizer           = null;
                IPPImage2 oImgProcess               = null;
                IPPImage2 oRotetedImg               = null;

                // Varisablen deklarieren
                EVPLImageFileFormat iImageFormat;


                // Zuerst alle IPP-Objekte instanzieren
                try
                {
                    oIPPLoader      = new HDX4ImageProcessorLoader(true);
                    oEnhancer       = oIPPLoader.GetImageEnhancer();
                    oIPPClass       = oIPPLoader.GetHDX4ImageProcessorObject();
                    oResizer        = oIPPLoader.GetResizer();
                    oRotate         = oIPPLoader.GetImageRotator();
                    // Two image objects are needed because the rotator writes into a separate
                    // destination image.
                    oImgProcess     = oIPPLoader.GetImage2(oIPPClass);
                    oRotetedImg     = oIPPLoader.GetImage2(oIPPClass);
                }
                catch
                {
                    // Fehlermeldung
                    System.Windows.MessageBox.Show(Ralbevel.Localization.TranslationManager.Instance.GetString("IDS_MSG_T0_DLL_LOAD_ERROR"));
                    return;
                }

                // Main-Bereich des IMG-Workers
                // ############################
                try
                {
                    // Zu bearbeitendes Bild laden
                    try
                    {
                        // A load failure ends the worker without a result, so the previews keep
                        // their current picture.
                        oImgProcess.LoadFromFile((string)args[0], out iImageFormat);

                    }
                    catch
                    {
                        // Laden das Bildes abbrechen
                        // Fehler: Die im Bild verwendeten Pixelformate werden nicht unterstützt.
                        // Denn der Exceptioncode ist (EVPLImageProcessorErrorCode)-1224774881 
                        // oder hexadezimal: B63F9D9F
                        return;
                    }
                    
                    // Das Bild ggf. drehen 
                    switch ((int)args[1])
                    {
                        // Kein rotation
                        case 0:
                            break;

                        // Bild 90 Grad drehen auf die rechte Seite
                        case 90:
                            // After a rotation, oImgProcess refers to the rotated image and every
                            // later step reads from it. Angles other than 0, 90, 180 and 270 leave
                            // the image unrotated.
                            oRotate.SetWorkMode(EVPImageRotationMode.VPROTATIONMODE_CLOCKWISE_90_DEGREE);
                            oRotate.Process(oImgProcess, oRotetedImg);
                            oImgProcess = oRotetedImg;
                            break;

                        // Bild 180 Grad spiegelverkehrt drehen auf die rechte Seite
                        case 180:
                            oRotate.SetWorkMode(EVPImageRotationMode.VPROTATIONMODE_CLOCKWISE_180_DEGREE);
                            oRotate.Process(oImgProcess, oRotetedImg);
                            oImgProcess = oRotetedImg;
                            break;

                        // Bild um 90 Grad nach links drehen
                        case 270:
                            oRotate.SetWorkMode(EVPImageRotationMode.VPROTATIONMODE_ANTICLOCKWISE_90_DEGREE);
                            oRotate.Process(oImgProcess, oRotetedImg);
                            oImgProcess = oRotetedImg;
                            break;
                    }


                    // KI Parameter setzen (defaults 
                    // qualitaetwert 0 - 200 wird über den schieber angepasst
                    uint uiQuality = 16;
                    // Both values are OR'd into one flags argument for SetParams. With automatic
                    // colour the argument is 16 | 32 = 48. When uiProcessingMode is cleared to 0
                    // it is just 16.
                    uint uiProcessingMode = 32;

                    // Zusätzlich die Eingabe der einzelnen Parameter
                    if (bEnhanceSingle == true)
                    {
                        // Quality einstellen
                        if (bAutoColorSingle == false) uiProcessingMode = 0;

                        // Entsprechenden Wert vom Slider in ein uint converten
                        uint uiTemp = (uint)iSliderValueSingle;

                        // Sicherheit
                        if (uiTemp < 0) uiTemp = 0;
                        // The slider value is limited to the enhancer's strength range of 0 to
                        // 200.
                        if (uiTemp > 200) uiTemp = 200;

                        // Den Enhancement-Wert an die DLL übergeben
                        oEnhancer.SetParams(uiTemp, (uiQuality | uiProcessingMode), 0, 0, 0, 0);



                    }
                    else if (bEnhanceAll == true)
                    {
                        // Quality einstellen
                        // Entsprechenden Wert vom Slider in ein uint konvertieren
                        if (bAutoOptimize == true)
                        {
                            // Automatic optimisation ignores the slider and the auto-colour box.
                            // It always uses strength 100 with flags 48.
                            uiProcessingMode = 32;
                            uint uiTemp = 100;
                            oEnhancer.SetParams(uiTemp, (uiQuality | uiProcessingMode), 0, 0, 0, 0);

                        }
                        else
                        {
                            if (bAutoColorAll == false) uiProcessingMode = 0;
                            uint uiTemp = (uint)iSliderValueAll;
                            // Sicherheit
                            if (uiTemp < 0) uiTemp = 0;
                            if (uiTemp > 200) uiTemp = 200;

                            oEnhancer.SetParams(uiTemp, (uiQuality | uiProcessingMode), 0, 0, 0, 0);
                        }
                    }
                    else
                    {
                        // Kein einhancement 
                    }


                    try
                    {
                        oEnhancer.Process(oImgProcess);
                    }
                    catch
                    {
                        // Bearbeitung abbrechen
                        return;
                    }


                    // ############################################################
                    // Das Bild für die WPF converten
                    
                    EVPLImagePixelFormat epVLPF;
                    // The pixel format decides the bytes per pixel: RGB8 gives 3 and RGBA8 gives
                    // 4. Any other format leaves 0, which gives an empty row buffer, so no pixel
                    // data is copied.
                    oImgProcess.GetPixelFormat(out epVLPF);


                    // Größe ermitteln
                    int iWidth = -1;
                    int iHeight = -1;
                    oImgProcess.GetSize(out iWidth, out iHeight);
                    int iBitsPerPixel = 0;

                    // Wenn pixelformat RGB8
                    if (epVLPF == EVPLImagePixelFormat.VPLPIXELFORMAT_RGB8)
                        iBitsPerPixel = 24;
                    if (epVLPF == EVPLImagePixelFormat.VPLPIXELFORMAT_RGBA8)
                        iBitsPerPixel = 32;


                    // Memorystream zum Übernehmen der Daten erstellen
                    System.IO.MemoryStream mStream = new System.IO.MemoryStream();
                    byte[] info;

                    // Datenmenge ist {breite} * ({pixelformat} / 8) 
                    try
                    {
                        // One row of pixels, for example 1000 × 3 = 3000 bytes for a
                        // 1000-pixel-wide RGB8 image.
                        info = new byte[iWidth * (iBitsPerPixel / 8)];
                    }
                    catch
                    {
                        // Bearbeitung abbrechen
                        return;
                    }

                    // Daten kopieren line by line
                    int iStride;
                    int iReserved;
                    oImgProcess.GetDataLineProperties(out iStride, out iReserved);

                    // The row buffer is pinned so the garbage collector cannot move it while the
                    // native GetDataLine writes through p. It must stay pinned for the whole row
                    // loop and is released only after it.
                    GCHandle hndl = GCHandle.Alloc(info, GCHandleType.Pinned);
                    IntPtr p = hndl.AddrOfPinnedObject();

                    for (int z = 0; z < iHeight; z++)
                    {
                        // Each row is written into the pinned buffer and then appended to the
                        // stream. The stream therefore holds the rows packed without padding,
                        // height × width × bytes per pixel in total. For example, 1000 × 800 in
                        // RGB8 gives 2,400,000 bytes.
                        oImgProcess.GetDataLine(z, p, iWidth * (iBitsPerPixel / 8), iWidth * (iBitsPerPixel / 8), 0);
                        mStream.Write(info, 0, iWidth * (iBitsPerPixel / 8));
                    }

                    hndl.Free();

                    // Daten im Array sichern
                    byte[] rgb;
                    try
                    {
                        rgb = mStream.ToArray();
                    }
                    catch
                    {
                        // Bearbeitung abbrechen
                        return;
                    }


                    // Bild für die WPF erstellen, hier im Speicher
                    // The rows hold 3 bytes a pixel for RGB8 and 4 for RGBA8, so the format follows.
                    System.Windows.Media.PixelFormat pf = (iBitsPerPixel == 24) ? System.Windows.Media.PixelFormats.Bgr24 : System.Windows.Media.PixelFormats.Bgr32;

                    // The stride is (width × bits + 7) / 8, for example 4000 bytes for 1000 pixels
                    // of Bgr32 and 3000 of Bgr24.
                    int rawStride = (iWidth * pf.BitsPerPixel + 7) / 8;


                    BitmapSource bOutput;

                    try
                    {
                        // 96 dpi makes WPF show one image pixel per device-independent unit.
                        bOutput = BitmapSource.Create(iWidth, iHeight, 96, 96, pf, null, rgb, rawStride);
                    }
                    catch
                    {
                        // Bearbeitung abbrechen
                        return;
                    }


                    // Unveränderbar machen:
                    bOutput.Freeze();
                    // The bitmap is created on the worker thread. It must be frozen before it is
                    // handed to RunWorkerCompleted, because the UI thread cannot use an unfrozen
                    // WPF object owned by another thread.
                    e.Result = bOutput;
                }
                catch (Exception ex)
                {
                    // Fehlermeldung erstellen
                    sErrorMsgEnhance = ex.Message;
                    

                }
            }
            #endregion


            #region " Original-Image laden "
            // #############################
            else
            {
                // Variable initialisieren
                HDX4ImageProcessorLoader oIPPLoader = null;
                CPPImageProcessor oIPPClass = null;
                IPPImageNaturalEnhancer oEnhancer = null;
                IPPImageRotation oRotate = null;
                IPPResizerFilter oResizer = null;
                IPPImage2 oImgProcess = null;
                IPPImage2 oRotetedImg = null;

                // Varisablen deklarieren
                EVPLImageFileFormat iImageFormat;


                // Zuerst alle IPP-Objekte instanzieren
                try
                {
                    // Same steps as the enhance branch but without enhancement. If the engine
                    // cannot be loaded, this branch returns without showing a message.
                    oIPPLoader = new HDX4ImageProcessorLoader(true);
                    oEnhancer = oIPPLoader.GetImageEnhancer();
                    oIPPClass = oIPPLoader.GetHDX4ImageProcessorObject();
                    oResizer = oIPPLoader.GetResizer();
                    oRotate = oIPPLoader.GetImageRotator();
                    oImgProcess = oIPPLoader.GetImage2(oIPPClass);
                    oRotetedImg = oIPPLoader.GetImage2(oIPPClass);
                }
                catch
                {
                    // Keine MessageBox anzeigen.
                    return;

                }

                // Main-Bereich des IMG-Workers
                // ############################
                try
                {
                    // Zu bearbeitendes Bild laden
                    try
                    {
                        oImgProcess.LoadFromFile((string)args[0], out iImageFormat);

                    }
                    catch
                    {
                        // Laden das Bildes abbrechen
                        // Fehler: Die im Bild verwendeten Pixelformate werden nicht unterstützt.
                        // Denn der Exceptioncode ist (EVPLImageProcessorErrorCode)-1224774881 
                        // oder hexadezimal: B63F9D9F
                        return;
                    }

                    // Das Bild ggf. drehen 
                    switch ((int)args[1])
                    {
                        // Kein rotation
                        case 0:
                            break;

                        // Bild 90 Grad drehen auf die rechte Seite
                        case 90:
                            oRotate.SetWorkMode(EVPImageRotationMode.VPROTATIONMODE_CLOCKWISE_90_DEGREE);
                            oRotate.Process(oImgProcess, oRotetedImg);
                            oImgProcess = oRotetedImg;
                            break;

                        // Bild 180 Grad spiegelverkehrt drehen auf die rechte Seite
                        case 180:
                            oRotate.SetWorkMode(EVPImageRotationMode.VPROTATIONMODE_CLOCKWISE_180_DEGREE);
                            oRotate.Process(oImgProcess, oRotetedImg);
                            oImgProcess = oRotetedImg;
                            break;

                        // Bild um 90 Grad nach links drehen
                        case 270:
                            oRotate.SetWorkMode(EVPImageRotationMode.VPROTATIONMODE_ANTICLOCKWISE_90_DEGREE);
                            oRotate.Process(oImgProcess, oRotetedImg);
                            oImgProcess = oRotetedImg;
                            break;
                    }

                    // ############################################################
                    // Das Bild für die WPF converten

                    EVPLImagePixelFormat epVLPF;
                    oImgProcess.GetPixelFormat(out epVLPF);


                    // Größe ermitteln
                    int iWidth = -1;
                    int iHeight = -1;
                    oImgProcess.GetSize(out iWidth, out iHeight);
                    int iBitsPerPixel = 0;

                    // Wenn pixelformat RGB8
                    if (epVLPF == EVPLImagePixelFormat.VPLPIXELFORMAT_RGB8)
                        iBitsPerPixel = 24;
                    if (epVLPF == EVPLImagePixelFormat.VPLPIXELFORMAT_RGBA8)
                        iBitsPerPixel = 32;


                    // Memorystream zum Übernehmen der Daten erstellen
                    System.IO.MemoryStream mStream = new System.IO.MemoryStream();
                    // Unlike the enhance branch, failures from here on are not caught one by one.
                    // They reach the outer catch, and their message is shown after completion.
                    byte[] info;

                    // Datenmenge ist {breite} * ({pixelformat} / 8) 
                    info = new byte[iWidth * (iBitsPerPixel / 8)];


                    // Daten kopieren line by line
                    int iStride;
                    int iReserved;
                    oImgProcess.GetDataLineProperties(out iStride, out iReserved);

                    GCHandle hndl = GCHandle.Alloc(info, GCHandleType.Pinned);
                    IntPtr p = hndl.AddrOfPinnedObject();

                    for (int z = 0; z < iHeight; z++)
                    {
                        oImgProcess.GetDataLine(z, p, iWidth * (iBitsPerPixel / 8), iWidth * (iBitsPerPixel / 8), 0);
                        mStream.Write(info, 0, iWidth * (iBitsPerPixel / 8));
                    }

                    hndl.Free();

                    // Daten im Array sichern
                    byte[] rgb;
                    rgb = mStream.ToArray();


                    // Bild für die WPF erstellen, hier im Speicher
                    System.Windows.Media.PixelFormat pf = (iBitsPerPixel == 24) ? System.Windows.Media.PixelFormats.Bgr24 : System.Windows.Media.PixelFormats.Bgr32;

                    int rawStride = (iWidth * pf.BitsPerPixel + 7) / 8;


                    BitmapSource bOutput;
                    bOutput = BitmapSource.Create(iWidth, iHeight, 96, 96, pf, null, rgb, rawStride);


                    // Unveränderbar machen:
                    bOutput.Freeze();
                    e.Result = bOutput;
                }
                catch (Exception ex)
                {
                    // Fehlermeldung erstellen
                    sErrorMsgEnhance = ex.Message;

                }
            }
            #endregion
        }



        /// <summary>
        /// Wird aufgerufen wenn der Worker die Bildbearbeitung für die Vorschau beendet hat.
        /// </summary>
        private void bgEnhance_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            // Das SourceBild setzen
            if (e.Result != null)
            {
                // A null result, from any early return in the worker, leaves all three previews
                // unchanged. All three views share the one frozen bitmap.
                BitmapSource bOutput = e.Result as BitmapSource;

                imgSinglePreview.Source = bOutput;
                imgDualPreview.Source = bOutput;
                imgSplitPreview.Source = bOutput;

                button_SplitViewSlider.Visibility = Visibility.Visible;
                txt_Original.Visibility = Visibility.Visible;
                scrollSplitPreview.Visibility = Visibility.Visible;


                m_bDefaultImageLoaded = false;
            }
            else
            {
            }

            // Qualtitätsparameter einstellen
            if (bEnhanceAll)
            {
                string sEnhance = Ralbevel.Localization.TranslationManager.Instance.GetString("IDS_DLG_T0_AUTO_COLOR");
                if (!bAutoColorAll) { sEnhance = "-"; }
                // For example, slider 75 gives "75 % " followed by the auto-colour text, or "75 %
                // -" when auto colour is off. Automatic optimisation replaces the whole text.
                string sColor = (int)qualitySlider.Value + " % " + sEnhance;
                txtTabOptimize.Text = sColor;

                if (bAutoOptimize)
                {
                    txtTabOptimize.Text = Ralbevel.Localization.TranslationManager.Instance.GetString("IDS_DLG_T0_AUTOMATIC");
                }
            }
            else
            {
                // Das Feld leeren wenn keines
                txtTabOptimize.Text = "-";
            }


            // Fehlermeldung ausgeben
            if (sErrorMsgEnhance != null)
            {
                // The error window is shown without blocking, so completion still reaches
                // FinalizePreview.
                wndMessage wndMsg = new wndMessage(sErrorMsgEnhance);
                wndMsg.Show();
            }


            // ####################################################
            // Die Bilder und Zoom Einstellungen werden noch benötigt, die zweite ist aber fertiggestellt
            FinalizePreview();
        }


        #endregion


        #region " Update image methods "

        /// <summary>
        /// Wird aufgerufen, wenn beide Background-Workder die Bilder aktualisiert haben
        /// </summary>
        private void FinalizePreview()
        {
            // Two preview workers report here, and only the second completion hides the working
            // overlay. The counter is then reset to 0 for the next preview. BackgroundWorker
            // completion handlers run on the UI thread, so the two increments do not overlap.
            iWorkersDone++;

            if (iWorkersDone >= 2)
            {
                iWorkersDone = 0;
                gridWorking.Visibility = System.Windows.Visibility.Collapsed;

                // If the user picked another photo while the workers ran, the selection handler is
                // re-run with null arguments so the new photo is previewed. Exceptions from it are
                // swallowed.
                try
                {
                    // Wenn sich das ausgwählte Bild ggf. geändert hat, Bild neu laden
                    if (iCurPreviewIndex != listViewPhoto.SelectedIndex)
                        listViewPhoto_SelectionChanged(null, null);
                }
                catch { }
            }
        }








        #endregion






        #region "  Convert All "


        /// <summary>
        /// Der ausgewählte PhotoBrowsereintrag wird einzeln konvertiert.
        /// Der ist Record muss vorher in der ListView ausgewehalt worden sein.
        /// </summary>
        public void btnStartCurrentPhotoConvert_Click(object sender, RoutedEventArgs e)
        {
            if (bConverting == true) return;
            if (listViewPhoto.SelectedIndex < 0) return;

            int iCount = listViewPhoto.Items.Count;

            if (iCount <= 0)
            {
                wndMessage wndMsg = new wndMessage(Ralbevel.Localization.TranslationManager.Instance.GetString("IDS_MSG_T0_NO_ENTRYS"));
                wndMsg.ShowDialog();
                return;
            }


            // ########################################################
            //Zielpfad prüfen
            DirectoryInfo d = new DirectoryInfo(TextboxConvertPath.Text);
            if (!d.Exists)
            {
                wndMessage wndMsg = new wndMessage(Ralbevel.Localization.TranslationManager.Instance.GetString("IDS_MSG_T0_INVALID_PATH"));
                wndMsg.ShowDialog();
                return;
            }
            


            // ########################################################
            // Zielnamen einstellen
            SaveFileDialog fileDialog = new SaveFileDialog();


            // Das Zielformat einstellen
            comboFormat.SelectedIndex = mainWindow.ucSettings.comboFormat.SelectedIndex;

            // The format combo is first synced from the settings. An item reading "Png" gives the
            // default extension "png", the suffix ".png" and the filter "PNG (*.png)|*.png".
            string sTargetExtension = ((ComboBoxItem)comboFormat.Items[comboFormat.SelectedIndex]).Content.ToString();
            string sTargetExtensionLowerDot = "." + sTargetExtension.ToLower();
            fileDialog.DefaultExt = sTargetExtension.ToLower();
            fileDialog.Filter = sTargetExtension.ToUpper() + " (*" + sTargetExtensionLowerDot + ")|*" + sTargetExtensionLowerDot;


            // The Preview File
            int iSelIndex = listViewPhoto.SelectedIndex;
            PhotoFileListData.PhotoFileListItem photoItem = (listViewPhoto.ItemsSource as ObservableCollection<PhotoFileListData.PhotoFileListItem>)[iSelIndex];


            // ggf. einen Backslash am Pfad anhängen
            if (!TextboxConvertPath.Text.EndsWith("\\"))
            {
                // The trailing backslash lets the file name be appended directly. It also changes
                // the visible text box.
                TextboxConvertPath.Text += "\\";
            }

            // Option: "Immer im gleichen Ordner speichern aktiviert?
            if (mainWindow.ucSettings.checkBoxUseSourceFolder.IsChecked == true)
            {
                fileDialog.InitialDirectory = Path.GetDirectoryName(photoItem.FileLink);
            }
            else
            {
                fileDialog.InitialDirectory = TextboxConvertPath.Text;
            }


            // Generate the OutputFileName like "C:\test\Picturename.jpg"
            string sTargetFile = TextboxConvertPath.Text + photoItem.FileName;
            string sAddCounter = "";

            // Dateinamen-Zusatz verwendet?
            if (mainWindow.ucSettings.radioAddCustom.IsChecked == true)
            {
                sTargetFile += mainWindow.ucSettings.txtCustomString.Text;
            }
            else if (mainWindow.ucSettings.radioAddNumber.IsChecked == true)
            {
                // Filename endet mit ein laufender Nummer
                int iFile = 0;

                // The name is first tried without a suffix, then with _0000, _0001 and so on until
                // it is free in the target folder. For example, if a.jpg and a_0000.jpg exist, the
                // proposal becomes a_0001.jpg.
                while (File.Exists(sTargetFile + sAddCounter + sTargetExtensionLowerDot) == true)
                {
                    sAddCounter = "_" + String.Format("{0:0000}", iFile);
                    iFile++;
                }
            }

            // Zuzätzen vom Filenamensuffix
            sTargetFile = sTargetFile + sAddCounter + sTargetExtensionLowerDot;

            // Only the name part goes into the dialog, and the folder comes from InitialDirectory.
            // For example, "C:\out\a_0001.jpg" becomes "a_0001.jpg".
            int intJOffset = sTargetFile.LastIndexOf("\\");
            fileDialog.FileName = sTargetFile.Remove(0, ++intJOffset);


            if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // OutputDir ggf. modifizieren
                string sOutputDir = fileDialog.FileName;

                // The text box receives the folder of the chosen file without a trailing
                // backslash.
                int iCurPos = sOutputDir.LastIndexOf("\\");
                sOutputDir = sOutputDir.Remove(iCurPos);
                

                // Das Textfeld der im Tab General aktuallisieren
                TextboxConvertPath.Text = sOutputDir;
                // Setting the index to the item count makes the later OnConvertStop, which
                // increments it and calls ConvertFileList, find no further entry. The single-file
                // conversion therefore ends in the finish branch, which resets the progress panel
                // and honours the beep and shutdown options, instead of starting a batch over the
                // list.
                iCurConvertIndex = listViewPhoto.Items.Count;

                ConvertCurrentFile(fileDialog.FileName);
            }

            return;

        }


        /// <summary>
        /// Konvertiert den in der ListView ausgewählten Eintrag in die angegebene Zieldatei
        /// </summary>
        private void ConvertCurrentFile(string sTargetFile)
        {
            if (listViewPhoto.Items.Count <= 0) return;
            if ((listViewPhoto.SelectedIndex < 0) || (listViewPhoto.SelectedIndex >= listViewPhoto.Items.Count)) return;

            // Daten aus dem Browser-Record holen
            int iSelIndex = listViewPhoto.SelectedIndex;
            PhotoFileListData.PhotoFileListItem photoItem = (listViewPhoto.ItemsSource as ObservableCollection<PhotoFileListData.PhotoFileListItem>)[iSelIndex];

            if (photoItem == null) return;

            // Größe des Bildes
            string size             = (string)((ComboBoxItem)comboSize.Items[comboSize.SelectedIndex]).Content;
            // The size text must read like "1920 x 1080", which gives 1920 and 1080. Text without
            // " x " makes Remove throw ArgumentOutOfRangeException.
            int    iNewWidth        = Convert.ToInt32(size.Remove(size.IndexOf(" x ")));
            int    iNewHeight       = Convert.ToInt32(size.Remove(0, size.IndexOf(" x ") + 3));

            // Bildformat
            string extension = (string)((ComboBoxItem)comboFormat.Items[comboFormat.SelectedIndex]).Content;


            // Zugriff alternieren
            switch (m_nPseudoProgress)
            {
                // The value cycles 0 → 50 → 100 → 0 with each conversion, and any other value
                // restarts at 0. It is passed on to PicConverter.
                case 0:
                    m_nPseudoProgress = 50;
                    break;

                case 50:
                    m_nPseudoProgress = 100;
                    break;

                default:
                    m_nPseudoProgress = 0;
                    break;
            }


            // Bild auf Fixgröße skalieren?
            if (checkChangeDisplaysize.IsChecked != true)
            {
                // Without a fixed size, the output keeps the source dimensions stored in the list
                // item.
                iNewWidth = photoItem.nWidth;
                iNewHeight = photoItem.nHeight;
            }
            bool bChangeDisplaysize = checkChangeDisplaysize.IsChecked != true;


            bool bStretchImage = radioStretchBorder.IsChecked.Value;
            bool bCutImg = radioCutBorder.IsChecked.Value;
            bool bBlackBorders = radioBlackBorder.IsChecked.Value;


            // Skalierungsmethode
            int nResizeMethod = comboScaling.SelectedIndex + 1;


            // JPEG Qualität
            int iJpegQuality = (int)mainWindow.ucSettings.jpegQualitySlider.Value;


            // Slider-Parameter
            int iEnhanceValue = 0;
            bool bAutoColor = false;

            if (photoItem.IsSingleSelect)
            {
                // A photo edited on its own uses its stored value plus iEnhanceOffset. Otherwise
                // the global settings apply. If neither applies, strength stays 0 with auto colour
                // off.
                iEnhanceValue = photoItem.SingleEnhanceValue + iEnhanceOffset;
                bAutoColor = photoItem.AutoColorSingle;
            }
            else if (checkEnhance.IsChecked == true)
            {
                if (checkAutoOptimize.IsChecked == true)
                {
                    iEnhanceValue = 100;
                    bAutoColor = true;
                }
                else
                {
                    iEnhanceValue = (int)(qualitySlider.Value + iEnhanceOffset);
                    bAutoColor = checkAutoColor.IsChecked.Value;
                }
            }
            bool bEnhanceValue = true;

            // Rotate bitmap
            int iRotateAngle = photoItem.Angle;


            // Weisser Rand oder transparent
            bool bUseWhiteBorders = (mainWindow.ucSettings.radioUseWhiteBorder.IsChecked == true);

            // Der Dateiname wurde im Dialog festgelegt
            bool bUseOriginalFilename = true;
            string sFileAddString = null;


            // Objektinstanzierung
            PicConverter conv = new PicConverter(this, photoItem.FileLink, sTargetFile, bEnhanceValue, iEnhanceValue, bAutoColor, iNewWidth, iNewHeight, nResizeMethod, iJpegQuality, extension,
                                                  m_nPseudoProgress, bChangeDisplaysize, bBlackBorders, bCutImg, bStretchImage, iRotateAngle, bUseWhiteBorders, bUseOriginalFilename, sFileAddString, mainWindow.g_sAppTitle);

            // Prozess starten
            conv.convertFile();
        }







        /// <summary>
        /// This starts the batch for all entries marked IsSelected. One file is converted per
        /// ConvertFileList call.
        /// </summary>
        public void btnStartPhotoConvert_Click(object sender, RoutedEventArgs e)
        {
            if (bConverting == true) return;
            int iCount = listViewPhoto.Items.Count;

            if (iCount <= 0)
            {
                // Zu wenig Einträge in der ListView um einen Browswer aufzurufen
                wndMessage wndMsg = new wndMessage(Ralbevel.Localization.TranslationManager.Instance.GetString("IDS_MSG_T0_NO_ENTRYS"));
                wndMsg.ShowDialog();
                return;
            }


            // ########################################################
            //Zielpfad prüfen
            DirectoryInfo d = new DirectoryInfo(TextboxConvertPath.Text);
            if (!d.Exists)
            {
                wndMessage wndMsg = new wndMessage(Ralbevel.Localization.TranslationManager.Instance.GetString("IDS_MSG_T0_INVALID_PATH"));
                wndMsg.ShowDialog();
                return;
            }


            // #######################################################
            // Progress am Anfang aktuallisieren
            showProgress(true);

            // Vor dem starten das Convertsetup aktivieren
            // dies benötigt auch die Funktion in ctrlBatchProcess um genau das gleiche Verhalten
            // zu erhalten, wie bei der BatchVerarbeitung

            mainWindow.ucBatchProcessing.g_bStartBatchProcessing = true; // Damit wird im ConvSetup der entsprechende Button versteckt
            mainWindow.fadeInBatchMode(false); // Mit false wird der Batchprozess nicht beendet, damit ist eine zweite, Konvertierung möglich
            btnConvertDone.Visibility = Visibility.Hidden;
            btnCancelConvert.Visibility = Visibility.Visible;

            txtInfoFile.Text = "";
            txtInfoOutput.Text = "";
            txtInfoFormat.Text = "";
            txtInfoResolution.Text = "";
            txtInfoQuality.Text = "";

            progConvertCurrent.Value = 0;
            progConvertAll.Value = 0;
            txtConvertAll.Text = "0%";
            txtConvertStatus.Text = Ralbevel.Localization.TranslationManager.Instance.GetString("IDS_DLG_T0_INFO_WORKING");

            iSelectedAll = 0;
            iSelectedCur = 0;
            bConvertCanceled = false;
            sCurConvertPath = null;
            iListFileCount = iCount;
            iCurConvertIndex = 0;


            // Die Convertierung wird hier gestartet 
            #region " Check which entries are selected "

            // Ist nichts selektiert, nur folgendes
            // Erstmal ermitteln wieviele selektiert sind:
            for (int i = 0; i < listViewPhoto.Items.Count; i++)
            {
                // Only entries with IsSelected count. The same flag decides which entries the
                // batch converts.
                if ((listViewPhoto.ItemsSource as ObservableCollection<PhotoFileListData.PhotoFileListItem>)[i].IsSelected)
                {
                    iSelectedAll++;
                }
            }
            #endregion



            if (iSelectedAll <= 0)
            {
                wndMessage wndMsg = new wndMessage(Ralbevel.Localization.TranslationManager.Instance.GetString("IDS_MSG_T0_NO_ENTRYS_SEL"));
                wndMsg.ShowDialog();
            }
            else
            {
                // bConverting blocks both start buttons until the finish branch clears it.
                bConverting = true;
                ConvertFileList();
            }


        }




        /// <summary>
        /// true hides preview, sliders, rotation and the global file buttons, disables the menus
        /// and shows the progress panel. false restores the view: with stack_MenuSave enabled,
        /// Save, sliders and rotation show. Otherwise only Open shows.
        /// </summary>
        void showProgress(bool bShowProgressBorder)
        {
            // Anzeigen des Buttons Show Progress und ausblenden der globalen Save/Open file buttons
            if (bShowProgressBorder)
            {
                // Progress aktiv - also: Dateimenü, Splitansicht Vorschaubilder etc.
                // alle deaktiveren
                // und zeigt auch set das ProgressPanel an

                grid_PreviewAndList.Visibility = Visibility.Hidden;
                grid_OptimizationSlider.Visibility = Visibility.Hidden;
                grid_RotateButtons.Visibility = Visibility.Hidden;

                button_GlobalSaveFile.Visibility = Visibility.Hidden;
                button_GlobalOpenFile.Visibility = Visibility.Hidden;

                border_Convert.Visibility = Visibility.Visible;
                mainWindow.stack_AllMenues.IsEnabled = false;
            }
            else
            {
                // Sonst prozess abgeschlossen 
                // jetzt alles wieder auf Start setzen
                grid_PreviewAndList.Visibility = Visibility.Visible;

                // Je nachdem was ausgeführt wird, wird der Bereich die bessere größe bekommen
                grid_OptimizationSlider.Visibility = Visibility.Visible;
                border_Convert.Visibility = Visibility.Hidden;
                mainWindow.stack_AllMenues.IsEnabled = true;

                // Werden alle Bilder optimiert?
                if (mainWindow.stack_MenuSave.IsEnabled)
                {
                    button_GlobalOpenFile.Visibility = Visibility.Hidden;
                    button_GlobalSaveFile.Visibility = Visibility.Visible;
                    grid_OptimizationSlider.Visibility = Visibility.Visible;
                    grid_RotateButtons.Visibility = Visibility.Visible;
                }
                else // wurde nur ein Bild geöffnet 
                {
                    // Das Save File ausblenden
                    button_GlobalSaveFile.Visibility = Visibility.Hidden;
                    button_GlobalOpenFile.Visibility = Visibility.Visible;

                    grid_OptimizationSlider.Visibility = Visibility.Hidden;
                    grid_RotateButtons.Visibility = Visibility.Hidden;
                    
                }
            }

            return;
        }





        /// <summary>
        /// Konvertiert den nächstren auszuwählenden Eintrag
        /// </summary>
        void ConvertFileList()
        {


            // BatchModus:
            // Jedes Element wird nacheinander her durchgegangen
            // Dazu muss der nächste IsSelected Eintrag ermittelt werden
            #region " Find the next element "

            bool bFound = false;
            // The index persists between calls, so each call converts exactly one file. The search
            // starts at iCurConvertIndex and skips unselected entries. It stops either on the next
            // selected entry or once the index reaches Items.Count, and the second case, like a
            // cancel, leads to the finish branch.
            while (!bFound)
            {
                if (listViewPhoto.Items.Count <= iCurConvertIndex)
                {
                    break; // Only, if we have no entries
                }

                if ((listViewPhoto.ItemsSource as ObservableCollection<PhotoFileListData.PhotoFileListItem>)[iCurConvertIndex].IsSelected == true)
                {
                    break; // If we found the next entry
                }

                iCurConvertIndex++;
            }
            #endregion





            // #######################################################
            // Hier Abfragen ob die Konvertierung noch nicht am Ende angekommen ist
            #region " Convert Loop - If not finished "

            if ((listViewPhoto.Items.Count > iCurConvertIndex) && (!bConvertCanceled))
            {
                // Convert Cancel Variable sichern
                bConvertCanceled = false;

                // Ein neuer Konvertierungsvorgang wille gestartet werde
                // Dieser get hier mit :
                iSelectedCur++;



                // Zuallerst einmal auslesen wie der Zielpfad ist.


                // Daten aus dem Browser-Record holen
                PhotoFileListData.PhotoFileListItem photoItem = (listViewPhoto.ItemsSource as ObservableCollection<PhotoFileListData.PhotoFileListItem>)[iCurConvertIndex];



                #region " Get the target file "


                // Option: "Immer im gleichen Ordner speichern aktiviert?
                if (mainWindow.ucBatchProcessing.checkBox_UseSourceFolder.IsChecked == true)
                {
                    // raussessen wo der 'zuletzt rechte Slash' ist
                    int iLastCharIdx = photoItem.FileLink.LastIndexOf("\\");
                    // Ursprungspfad plus den backslash  '\' bis zum letzten zeichen  rausseenen
                    TextboxConvertPath.Text = photoItem.FileLink.Remove(iLastCharIdx + 1);

                    // Änderungen wirken sich dann auf die Convertierung aus
                }


                // Ggf. einen Backslash am Pfad anhängen
                if (!TextboxConvertPath.Text.EndsWith("\\"))
                {
                    // With "use source folder", the text box is overwritten for each file with
                    // that file's folder, ending in a backslash, and keeps the last one after the
                    // batch.
                    TextboxConvertPath.Text += "\\";
                }


                // Ziel-Dateierweiterung ermitteln
                comboFormat.SelectedIndex = mainWindow.ucSettings.comboFormat.SelectedIndex;
                string targetFormat         = (string)((ComboBoxItem)comboFormat.Items[comboFormat.SelectedIndex]).Content;
                // The target is folder + FileName + "." + the lower-case format. Name handling is
                // left to the converter through bUseOriginalFilename and sFileAddString.
                string sTargetFile = TextboxConvertPath.Text + photoItem.FileName + "." + targetFormat.ToLower();

                // Größe des Bildes
                string size             = (string)((ComboBoxItem)comboSize.Items[comboSize.SelectedIndex]).Content;
                int    iNewWidth        = Convert.ToInt32(size.Remove(size.IndexOf(" x ")));
                int    iNewHeight       = Convert.ToInt32(size.Remove(0, size.IndexOf(" x ") + 3));

                // Bildformat
                string extension = (string)((ComboBoxItem)comboFormat.Items[comboFormat.SelectedIndex]).Content;


                // Zugriff alternieren
                switch (m_nPseudoProgress)
                {
                    case 0:
                        m_nPseudoProgress = 50;
                        break;

                    case 50:
                        m_nPseudoProgress = 100;
                        break;

                    default:
                        m_nPseudoProgress = 0;
                        break;
                }


                #endregion





                // Je nachdem ob Original oder Preview
                #region " Get Parameters "

                /* Variablen von den Einstellungen in der GUI zuweisen */

                // Bild auf Fixgröße skalieren?
                bool bChangeDisplaysize = false;
                if (checkChangeDisplaysize.IsChecked == true)
                {
                    bChangeDisplaysize = false;
                }
                else
                {
                    // Without a fixed size, the source dimensions from the list item are used.
                    iNewWidth = photoItem.nWidth;
                    iNewHeight = photoItem.nHeight;
                    bChangeDisplaysize = true;
                }



                // Welche Methode wird angewendet um ein Bild auf eine Fixgröße zu skalieren 
                // Hier finden sie die Einstellungen


                bool bStretchImage = (radioStretchBorder.IsChecked == true) ? true : false;
                bool bCutImg = (radioCutBorder.IsChecked == true) ? true : false;
                bool bBlackBorders = (radioBlackBorder.IsChecked == true) ? true : false;


                // Bilder gleich mitskalieren?
                int nResizeMethod = comboScaling.SelectedIndex + 1;


                // JPEG Qualität
                // Wird als int gebraucht
                int iJpegQuality = (int)mainWindow.ucSettings.jpegQualitySlider.Value;


                // Slider-Parameter

                bool bEnhanceValue = false;
                int iEnhanceValue = 0;

                bool bAutoColor = false;

                // Im Editmode vom Currentilm
                if (photoItem.IsSingleSelect)
                {
                    bEnhanceValue = true;
                    iEnhanceValue = photoItem.SingleEnhanceValue + iEnhanceOffset;
                    bAutoColor = photoItem.AutoColorSingle;
                }
                else
                {
                    // GUi auslesen, ob autoptimize oder normal auswählen
                    if (checkEnhance.IsChecked == true)
                    {
                        if (checkAutoOptimize.IsChecked == true)
                        {
                            bEnhanceValue = true;
                            iEnhanceValue = 100;
                            bAutoColor = true;
                        }
                        else
                        {
                            bEnhanceValue = true;
                            iEnhanceValue = (int)(qualitySlider.Value + iEnhanceOffset);
                            bAutoColor = checkAutoColor.IsChecked.Value;
                        }
                    }
                }
                bEnhanceValue = true;
                // Rotate bitmap
                int iRotateAngle = photoItem.Angle;


                // Weisser Rand oder transparent
                bool bUseWhiteBorders = false;
                if (mainWindow.ucSettings.radioUseWhiteBorder.IsChecked == true)
                {
                    bUseWhiteBorders = true;
                }

                // Alten Dateipfad benutzen
                bool bUseOriginalFilename = false;
                if (mainWindow.ucSettings.radioKeepName.IsChecked == true)
                {
                    bUseOriginalFilename = true;
                }

                // Dateinamenszusatz holen
                string sFileAddString = null;
                if (mainWindow.ucSettings.radioAddCustom.IsChecked == true)
                {
                    // Characters Windows forbids in file names (\ / : * ? " < > |) are removed.
                    // This stops the suffix from turning into a folder part or an invalid name.
                    sFileAddString = mainWindow.ucSettings.txtCustomString.Text;
                    sFileAddString = sFileAddString.Replace("\\", "");
                    sFileAddString = sFileAddString.Replace("/", "");
                    sFileAddString = sFileAddString.Replace(":", "");
                    sFileAddString = sFileAddString.Replace("*", "");
                    sFileAddString = sFileAddString.Replace("?", "");
                    sFileAddString = sFileAddString.Replace("\"", "");
                    sFileAddString = sFileAddString.Replace("<", "");
                    sFileAddString = sFileAddString.Replace(">", "");
                    sFileAddString = sFileAddString.Replace("|", "");

                }

                #endregion



                // Objektinstanzierung
                PicConverter conv = new PicConverter(this, photoItem.FileLink, sTargetFile, bEnhanceValue, iEnhanceValue, bAutoColor, iNewWidth, iNewHeight, nResizeMethod, iJpegQuality, extension,
                                                      m_nPseudoProgress, bChangeDisplaysize, bBlackBorders, bCutImg, bStretchImage, iRotateAngle, bUseWhiteBorders, bUseOriginalFilename, sFileAddString, mainWindow.g_sAppTitle);

                // Prozess starten
                conv.convertFile();

            }
            #endregion





            // #######################################################
            // Wenn zuende konvertiert wurde, alle Controls wieder herstellen
            #region " Convert Loop - Finished "
            else
            {
                // This branch is reached when no selected entry is left or the user cancelled. It
                // resets the counters and display for the next run.
                iCurConvertIndex = 0;
                iSelectedAll = 0;
                iSelectedCur = 0;
                progConvertCurrent.Value = 0;
                progConvertAll.Value = 0;
                txtConvertStatus.Text = Ralbevel.Localization.TranslationManager.Instance.GetString("IDS_DLG_T0_INFO_DONE");
                txtInfoFile.Text = "-";
                txtConvertAll.Text = "100%";
                btnConvertDone.Visibility = Visibility.Visible;
                btnCancelConvert.Visibility = Visibility.Hidden;

                // Clearing the flag lets the other start buttons work again. On cancel, the partly
                // written output last reported through OnConvertProgress is deleted. The beep and
                // shutdown options run only after an uncancelled finish.
                bConverting = false;

                // Falls nicht canceled wurde, hier success-signal anzeigen
                if (bConvertCanceled)
                {
                    // Convert Cancel Variable zurücksichern
                    bConvertCanceled = false;
                    // Angefangene Datei löschen
                    File.Delete(sCurConvertPath);
                }
                else
                {
                    // Einstellungen von Audiosignal akzeptieren, falls an
                    if (mainWindow.ucSettings.checkBoxAudioSignal.IsChecked == true)
                    {
                        System.Media.SystemSounds.Beep.Play();
                    }

                    // Shutdown?
                    if (checkBoxShutdown.IsChecked == true)
                    {
                        // shutdown.exe flags: -s powers off, -f closes running programs without
                        // asking, and -t 0 starts immediately. This is reached only when the whole
                        // run finished without a cancel.
                        Process.Start("Shutdown", "-s -f -t 0");
                    }

                }
                // Das aktuelle Konvert-Bild löschen und Konvert-Variablen zurücksetzen
                sCurConvertPath = null;


            }
            #endregion

        }


        void ConvertFile(PhotoFileListData.PhotoFileListItem photoItem)
        {

        }




        /// <summary>
        /// Wird aufgerufen, wenn eine Änderung im Konvertiervorgang vorgenommen wird. (luegt in den Background-Threads)
        /// </summary>
        public void OnConvertProgress(int iProgressValue, string outputfile)
        {
            #region " Set Convert-statusbox values "

            // The output path is stored so that a cancel can delete the partial file and
            // OnConvertStop can set its dates.
            sCurConvertPath = outputfile;

            // Dateinamen splitten
            int iLastCharIdx = outputfile.LastIndexOf("\\");
            // The file name is taken after the last backslash. With no backslash, LastIndexOf
            // gives -1, the increment makes it 0, and the whole string is kept.
            string sFilename = outputfile.Remove(0, ++iLastCharIdx);

            // The line reads like "2 / 5, name.jpg", meaning the current file of all selected
            // ones.
            txtInfoFile.Text = iSelectedCur + " / " + iSelectedAll + ", " + sFilename;

            // Format auslesen
            txtInfoFormat.Text = (string)((ComboBoxItem)comboFormat.Items[comboFormat.SelectedIndex]).Content;

            // Größe auslesen
            if (checkChangeDisplaysize.IsChecked == true)
            {
                txtInfoResolution.Text = (string)((ComboBoxItem)comboSize.Items[comboSize.SelectedIndex]).Content;
            }
            else
            {
                txtInfoResolution.Text = "-";
            }


            // Qualität auslesen
            txtInfoQuality.Text = txtTabOptimize.Text;

            // Das Feld leeren wenn keines
            if (bEnhanceAll)
            {
                string sEnhance = Ralbevel.Localization.TranslationManager.Instance.GetString("IDS_DLG_T0_AUTO_COLOR");
                if (!bAutoColorAll) { sEnhance = "-"; }
                string sColor = (int)qualitySlider.Value + " % " + sEnhance;

                txtInfoQuality.Text = sColor;

                if (bAutoOptimize)
                {
                    txtInfoQuality.Text = Ralbevel.Localization.TranslationManager.Instance.GetString("IDS_DLG_T0_AUTOMATIC");
                }
            }
            else
            {
                txtInfoQuality.Text = "-";
            }

            #endregion


            // ################################################################
            #region " Calculate the progressbars "

            // Dialog-ProgrssBar Anzeige vorbereiten
            progConvertCurrent.Value = iProgressValue;

            // Gesamtanzeige vorbereiten
            progConvertAll.Minimum = 0;
            // The overall bar counts 100 units per selected file. For example, with 5 files and
            // the third at 40 %, the maximum is 500 and the value is 2 × 100 + 40 = 240. The text
            // then shows 240 / 5 = 48 %.
            progConvertAll.Maximum = (iSelectedAll * 100);
            progConvertAll.Value = ((iSelectedCur - 1) * 100) + iProgressValue;

            // Prozente hochsetzen

            if (iSelectedAll > 0)
            {
                // The guard skips the percentage text when no files were counted, which avoids
                // dividing by zero.
                int iProz = (int)(progConvertAll.Value / iSelectedAll);
                txtConvertAll.Text = iProz + "%";
            }
            #endregion
        }


        public void OnConvertStop()
        {
            // Datum aktuallisieren
            if (!bConvertCanceled)
            {
                progConvertCurrent.Value = 100;

                #region " 'Set Date', CHECK IF ACTIVET "

                if (mainWindow.ucSettings.checkBoxKeepDate.IsChecked == true)
                {
                    try
                    {
                        // File dates are copied only after the converter has written the file,
                        // since writing would set them anew. This runs before the index increment
                        // at the end of the method, so iCurConvertIndex still points at the
                        // converted entry of a batch; a single save leaves it at the item count and
                        // saves the selected entry. Failures are ignored and leave the new file's
                        // dates as they are.
                        FileInfo f = new FileInfo(sCurConvertPath);

                        // Um das Datum zu übernehmen, muss hier mit dem Zielfile neu initalisiert werden
                        PhotoFileListData.PhotoFileListItem photoItem = (listViewPhoto.ItemsSource as ObservableCollection<PhotoFileListData.PhotoFileListItem>)[iCurConvertIndex < listViewPhoto.Items.Count ? iCurConvertIndex : listViewPhoto.SelectedIndex];

                        f.CreationTime = photoItem.CreateTime;
                        f.LastWriteTime = photoItem.WriteTime;
                        f.LastAccessTime = photoItem.AccessTime;

                    }
                    catch
                    {
                        // Datum übernehmen nicht möglich oder fehlgeschlagen
                    }
                }
                #endregion

            }
            else
            {
                progConvertCurrent.Value = 0;
            }


            // Hier weitermachen wenn ein Bild fertig konvertiert wurde
            iCurConvertIndex++;
            // This call is the batch loop. Each finished file advances the index and starts the
            // next selected entry. When none is left, or after a cancel, ConvertFileList runs its
            // finish branch instead.
            ConvertFileList();
        }








        #endregion







        #region " Path Common Dialog"


        public void btnTargetPath_Click(object sender, RoutedEventArgs e)
        {

            FolderBrowserDialog folderDialog = new FolderBrowserDialog();
            // The dialog starts in stdUserFolder unless the text box holds an existing folder.
            folderDialog.SelectedPath = stdUserFolder;
            if (TextboxConvertPath.Text != null)
            {
                DirectoryInfo d = new DirectoryInfo(TextboxConvertPath.Text);
                if (d.Exists == true) folderDialog.SelectedPath = TextboxConvertPath.Text;
            }


            if (folderDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;


            // Zielverzeichnis setzen
            string sOutputPath = folderDialog.SelectedPath;

            // A trailing backslash is added unless present, so a drive root like "C:\" is not
            // doubled.
            string sLastSign = sOutputPath.Remove(0, sOutputPath.Length - 1);
            if (sLastSign != "\\")
            {
                sOutputPath += "\\";
            }


            // Pfad in die Felder eintragen
            TextboxConvertPath.Text = sOutputPath;
            btnTargetPath.ToolTip = sOutputPath;


            // The batch control's target box is kept equal to this one.
            mainWindow.ucBatchProcessing.TextboxConvertPath.Text = sOutputPath;

        }





        #endregion
    }
}
