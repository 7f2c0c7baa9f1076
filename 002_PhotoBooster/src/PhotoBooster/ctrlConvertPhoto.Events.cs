/*
 * Event handlers for a photo list control. They keep a detail list (listViewPhoto) and a thumbnail
 * list (imgViewPhoto) in step, add dropped image files, delete items, and open photo info or the
 * containing folder. Selecting an item, or changing an enhancement setting, records the item's
 * path and angle in sCurImagePath and iCurAngle and starts two BackgroundWorkers: bgEnhance, and
 * bgPreview, which loads and rotates the original through the image library and hands a frozen
 * bitmap back to the UI thread. bListKeyDown stops previews from starting while a Delete key pass
 * removes items, and bUseForAll makes the whole-list enhance handlers do nothing. When the list
 * becomes empty, every preview is set back to the default image and the main window's menu items
 * are disabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;

using Microsoft.Win32;
using System.Windows;
using System.Windows.Media;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Drawing;
using System.Windows.Input;
using System.Windows.Controls;

namespace PhotoBooster
{
    public partial class ctrlConvertPhoto : UserControl
    {
        /// <summary>
        /// Updates the window title and the single-item enhance controls for the newly selected
        /// photo, then starts both previews unless a delete pass or a running worker prevents it.
        /// </summary>
        private void listViewPhoto_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The title is cleared before any check, so a deselection or a multi-selection leaves
            // only the plain application title.
            mainWindow.txtAppTitle.Text = "";
            mainWindow.Title = mainWindow.g_sAppTitle;

            if (listViewPhoto.Items.Count > 0)
            {
                if (listViewPhoto.SelectedIndex >= 0 && listViewPhoto.SelectedIndex < listViewPhoto.Items.Count)
                {
                    int listViewPhotoCount = listViewPhoto.Items.Count;
                    if (listViewPhotoCount == 0)
                        return;

                    // With two or more items selected, the handler returns here, so the previews
                    // keep showing whatever was last loaded.
                    int iSelectedCount = listViewPhoto.SelectedItems.Count;
                    if (1 < iSelectedCount)
                        return;

                    int iCurIndex = listViewPhoto.SelectedIndex;
                    // SelectedIndex is applied to ItemsSource, not to the view. This only picks
                    // the right item while the view shows the collection in its own order, with no
                    // sorting or filtering.
                    PhotoFileListData.PhotoFileListItem item = (listViewPhoto.ItemsSource as ObservableCollection<PhotoFileListData.PhotoFileListItem>)[iCurIndex];

                    // The previews started below take sCurImagePath and iCurAngle with them, so
                    // both must be set first.
                    sCurImagePath = item.FileLink;

                    String sFileName = Path.GetFileName(sCurImagePath);
                    mainWindow.Title = mainWindow.g_sAppTitle + " [" + sFileName + "]";
                    mainWindow.txtAppTitle.Text = sFileName;


                    iCurAngle = item.Angle;
                    mainWindow.EnableMenuItems(true);

                    // Each item keeps its own enhance settings. They are copied back into the
                    // single-item controls so that the controls show the stored values for this
                    // photo.
                    if (item.IsSingleSelect)
                    {
                        // The slider first: the Checked handler stores the slider into the item.
                        qualitySliderSingle.Value = item.SingleEnhanceValue;
                        checkEnhanceSingle.IsChecked = true;
                        checkAutoColorSingle.IsChecked = item.AutoColorSingle;
                    }
                    else
                    {
                        checkEnhanceSingle.IsChecked = false;
                    }

                    // The Delete key handlers set bListKeyDown while they remove items. Every
                    // selection change raised during removal then skips the previews, and the key
                    // handler starts them once at the end.
                    if (bListKeyDown == false)
                    {
                        // If either worker is still running, the new selection gets no preview,
                        // and the fit-to-size call below is skipped as well.
                        if (bgPreview.IsBusy == true || bgEnhance.IsBusy == true)
                            return;
                        //-------------------------
                        gridWorking.Visibility = Visibility.Visible;
                        EnhancePreview();
                        OriginalPreview();
                    }
                    // Called directly with a null sender and null arguments, to fit the newly
                    // shown image to the view.
                    btnViewFitSize_Click(null, null);
                }
            }
        }
        //-----------------------------------------------------
        #region listViewPhotoFiles
        //-----------------------------------------------------

        //-----------------------------------------------------
        private void listViewPhotoFiles_Drop(object sender, DragEventArgs de)
        {
            // Only file drops are handled. Other drag data passes through without setting Handled.
            if (de.Data.GetDataPresent(DataFormats.FileDrop))
            {
                String[] files = (String[])de.Data.GetData(DataFormats.FileDrop);
                foreach (String file in files)
                {
                    // 필터 확인
                    String ext = file;
                    // The extension is whatever follows the last dot, so "C:\Pics\a.JPG" gives
                    // "JPG", which is then lowercased to "jpg". A path with no dot gives -1, so
                    // Remove(0, 0) keeps the whole path, and that whole path must then pass the
                    // filter.
                    int posi = ext.LastIndexOf(".");
                    ext = ext.Remove(0, posi + 1);
                    if (stdFileFilter.Contains(ext.ToLower()) == false)
                        continue;

                    // Files that pass the filter are added in drop order. Whether duplicates are
                    // allowed is up to GetPhotoItem and AddItemToListViews.
                    PhotoFileListData.PhotoFileListItem photoItem = GetPhotoItem(file);
                    AddItemToListViews(photoItem);
                }
                de.Handled = true;

            }
        }

        //-----------------------------------------------------
        private void listViewPhoto_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // The Delete key removes every selected item, resets the previews if the list is now
            // empty, and then starts the previews once for whatever is selected afterwards.
            if (e.Key == System.Windows.Input.Key.Delete)
            {
                int listCount = listViewPhoto.Items.Count;
                if (listCount > 0)
                {
                    if (listViewPhoto.SelectedIndex >= 0 && listViewPhoto.SelectedIndex < listCount)
                    {
                        int i = 0;
                        int selectItemCount = listViewPhoto.SelectedItems.Count;

                        // Set before any removal, so the SelectionChanged events raised by
                        // removing items do not start workers partway through the pass.
                        bListKeyDown = true;
                        // Each outer pass looks for one selected item, counting from the end: with
                        // 3 selected, passes use SelectedItems[2], [1], then [0]. The inner loop
                        // finds that item's position in ItemsSource and deletes it by index.
                        for (i = 0; i < selectItemCount; ++i)
                        {
                            for (int j = 0; j < listCount; ++j)
                            {
                                // Any exception in a comparison or a removal is swallowed, such as
                                // an index past the end of a SelectedItems list that has shrunk.
                                // The loop then moves on to the next position.
                                try
                                {
                                    // 선택된 리스트 이면 제거
                                    if ((listViewPhoto.ItemsSource as ObservableCollection<PhotoFileListData.PhotoFileListItem>)[j] == listViewPhoto.SelectedItems[selectItemCount - i - 1])
                                    {
                                        DeleteItemFromListViews(j);
                                        ICollectionView view = CollectionViewSource.GetDefaultView(listViewPhoto.ItemsSource);
                                        // The default view is refreshed after each removal, so
                                        // Items.Count and the positions match the collection for
                                        // the next comparison.
                                        view.Refresh();

                                        // Reduced so the inner loop's bound follows the collection
                                        // as it shrinks.
                                        listCount--;
                                    }
                                }
                                catch
                                {
                                }

                            }
                        }

                        int lastlistCount = listViewPhoto.Items.Count;
                        // An empty list leaves no image to show. Every Image control gets the
                        // packaged default picture, the split-view controls are hidden, and menu
                        // actions are disabled.
                        if (lastlistCount == 0)
                        {
                            imgSinglePreview.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/default_prev.png"));
                            imgDualPreview.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/default_prev.png"));
                            imgDualOriginal_Copy.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/default_prev.png"));
                            // Set to true, since the dual-view copy now holds the default image
                            // and not a photo.
                            m_bDefaultImageLoaded = true;
                            imgSplitPreview.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/default_prev.png"));
                            button_SplitViewSlider.Visibility = Visibility.Hidden;
                            txt_Original.Visibility = Visibility.Hidden;
                            scrollSplitPreview.Visibility = Visibility.Hidden;

                            imgSingleOriginal.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/default_prev.png"));
                            imgDualOriginal.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/default_prev.png"));
                            imgSplitOriginal.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/default_prev.png"));

                            mainWindow.EnableMenuItems(false);
                        }

                        // Cleared before the previews start. Otherwise the selection changes that
                        // come later would keep skipping previews.
                        bListKeyDown = false;
                        //************
                        try
                        {
                            // The IsBusy check sits inside a try, and any exception simply ends
                            // the handler without a preview.
                            if (bgPreview.IsBusy == true || bgEnhance.IsBusy == true)
                                return;
                        }
                        catch
                        {
                            return;
                        }
                        // Both previews return early when nothing is selected, so after all items
                        // are deleted these calls do nothing.
                        EnhancePreview();
                        OriginalPreview();
                        //************

                    }
                }
            }
        }

        #endregion


        //=====================================================
        #region imgViewPhoto
        //-----------------------------------------------------

        //-----------------------------------------------------
        private void imgViewPhoto_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Multi-selection in the thumbnail view is not passed on to the detail list.
            int imgCount = imgViewPhoto.SelectedItems.Count;
            if (1 < imgCount)
                return;

            if (bListKeyDown == false)
            {
                // Copying the index into listViewPhoto raises its SelectionChanged, and that
                // handler loads the previews. The thumbnail view therefore has no preview logic of
                // its own.
                listViewPhoto.SelectedIndex = imgViewPhoto.SelectedIndex;
            }

        }
        //-----------------------------------------------------
        private void imgViewPhoto_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }
        //-----------------------------------------------------
        private void imgViewPhoto_Drop(object sender, DragEventArgs de)
        {
            // Same drop handling as the detail list: files are filtered by lowercased extension
            // and each is added to both views through AddItemToListViews.
            if (de.Data.GetDataPresent(DataFormats.FileDrop))
            {
                String[] files = (String[])de.Data.GetData(DataFormats.FileDrop);
                foreach (String file in files)
                {
                    // 필터 확인
                    String ext = file;
                    int posi = ext.LastIndexOf(".");
                    ext = ext.Remove(0, posi + 1);
                    if (stdFileFilter.Contains(ext.ToLower()) == false)
                        continue;

                    PhotoFileListData.PhotoFileListItem photoItem = GetPhotoItem(file);
                    AddItemToListViews(photoItem);
                }
                de.Handled = true;

            }
        }
        //-----------------------------------------------------
        private void imgViewPhoto_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Same delete pass as the detail list, but the items are matched in the thumbnail
            // view. The index j found there is then passed to DeleteItemFromListViews, which
            // relies on both views holding the same items in the same order.
            if (e.Key == System.Windows.Input.Key.Delete)
            {
                int listCount = imgViewPhoto.Items.Count;
                if (listCount > 0)
                {
                    if (imgViewPhoto.SelectedIndex >= 0 && imgViewPhoto.SelectedIndex < listCount)
                    {
                        int i = 0;
                        int selectItemCount = imgViewPhoto.SelectedItems.Count;

                        bListKeyDown = true;
                        for (i = 0; i < selectItemCount; ++i)
                        {
                            for (int j = 0; j < listCount; ++j)
                            {
                                try
                                {
                                    // 선택된 리스트 이면 제거
                                    if (imgViewPhoto.Items[j] == imgViewPhoto.SelectedItems[selectItemCount - i - 1])
                                    {
                                        DeleteItemFromListViews(j);
                                        // It is the detail list's default view that is refreshed,
                                        // since both views are compared and counted against it
                                        // after each removal.
                                        ICollectionView view = CollectionViewSource.GetDefaultView(listViewPhoto.ItemsSource);
                                        view.Refresh();

                                        listCount--;
                                    }
                                }
                                catch
                                {
                                }

                            }
                        }

                        int lastlistCount = imgViewPhoto.Items.Count;
                        // Same empty-list reset as the detail list's Delete handler.
                        if (lastlistCount == 0)
                        {
                            imgSinglePreview.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/default_prev.png"));
                            imgDualPreview.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/default_prev.png"));
                            imgDualOriginal_Copy.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/default_prev.png"));
                            m_bDefaultImageLoaded = true;
                            imgSplitPreview.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/default_prev.png"));
                            button_SplitViewSlider.Visibility = Visibility.Hidden;
                            txt_Original.Visibility = Visibility.Hidden;
                            scrollSplitPreview.Visibility = Visibility.Hidden;

                            imgSingleOriginal.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/default_prev.png"));
                            imgDualOriginal.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/default_prev.png"));
                            imgSplitOriginal.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/default_prev.png"));

                            mainWindow.EnableMenuItems(false);
                        }

                        // Copies the detail list's selection back to the thumbnails after
                        // deletion. bListKeyDown is still true here, so
                        // imgViewPhoto_SelectionChanged does not copy it straight back again.
                        imgViewPhoto.SelectedIndex = listViewPhoto.SelectedIndex;


                        // Cleared only after the selections are in step again, just before the
                        // previews are started.
                        bListKeyDown = false;
                        //************
                        try
                        {
                            if (bgPreview.IsBusy == true || bgEnhance.IsBusy == true)
                                return;
                        }
                        catch
                        {
                            return;
                        }
                        EnhancePreview();
                        OriginalPreview();
                        //************

                    }
                }
            }
        }

        #endregion



        //=====================================================
        //-----------------------------------------------------
        public void menuPhotoInformation_Click(Object sender, RoutedEventArgs e)
        {
            // Shows a modal info window for the selected photo, first reading its resolution and
            // EXIF data from the file if that has not been done yet.
            if (listViewPhoto.Items.Count > 0)
            {
                if (listViewPhoto.SelectedIndex >= 0 && listViewPhoto.SelectedIndex < listViewPhoto.Items.Count)
                {

                    int listViewPhotoCount = listViewPhoto.Items.Count;
                    if (listViewPhotoCount == 0)
                        return;

                    int iCurIndex = listViewPhoto.SelectedIndex;
                    PhotoFileListData.PhotoFileListItem item = (listViewPhoto.ItemsSource as ObservableCollection<PhotoFileListData.PhotoFileListItem>)[iCurIndex];
                    // EXIF is read at most once per item. ExifLoaded is set only after a
                    // successful read, so a file that failed is read again the next time the
                    // window is opened.
                    if (item.ExifLoaded == false)
                    {
                        try
                        {
                            // The using block disposes the System.Drawing image once reading is
                            // done, which releases the lock GDI+ holds on the file.
                            using (System.Drawing.Image exifImage = System.Drawing.Image.FromFile(item.FileLink))
                            {
                                // Stored as text such as "4000 x 3000", with the raw numbers kept
                                // alongside in nWidth and nHeight.
                                item.FileResolution = exifImage.Width.ToString() + " x " + exifImage.Height.ToString();
                                item.nWidth = exifImage.Width;
                                item.nHeight = exifImage.Height;
                                ReadExifData(exifImage.PropertyItems, item);
                            }

                            item.ExifLoaded = true;
                        }
                        catch
                        {
                        }
                    }
                    wndPhotoInformation photoinfo = new wndPhotoInformation(item);
                    photoinfo.Owner = mainWindow;
                    photoinfo.Closed += new EventHandler(photoinfo_Closed);

                    // The main window is faded before the modal window opens. The Closed handler
                    // undoes the fade, because ShowDialog blocks this method until the window
                    // closes.
                    mainWindow.fadeOutMain(true);
                    photoinfo.ShowDialog();

                }
            }

        }
        /// <summary>
        /// Fired when the info window closes. It turns the main window's fade back off.
        /// </summary>
        private void photoinfo_Closed(object sender, EventArgs e)
        {
            mainWindow.fadeOutMain(false);
        }

        //-----------------------------------------------------
        private void menuOpenPath_Click(object sender, RoutedEventArgs e)
        {
            if (listViewPhoto.Items.Count > 0)
            {
                if (listViewPhoto.SelectedIndex >= 0 && listViewPhoto.SelectedIndex < listViewPhoto.Items.Count)
                {

                    int listViewPhotoCount = listViewPhoto.Items.Count;
                    if (listViewPhotoCount == 0)
                        return;

                    int iCurIndex = listViewPhoto.SelectedIndex;
                    PhotoFileListData.PhotoFileListItem item = (listViewPhoto.ItemsSource as ObservableCollection<PhotoFileListData.PhotoFileListItem>)[iCurIndex];
                    // Everything before the last backslash: "C:\Photos\a.jpg" gives "C:\Photos". A
                    // path with no backslash makes LastIndexOf return -1, and Remove throws.
                    String sPath = item.FileLink.Remove(item.FileLink.LastIndexOf("\\"));
                    // Starting a folder path through the shell opens it in the file browser.
                    System.Diagnostics.Process.Start(sPath);
                }
            }
        }
        //-----------------------------------------------------
        private void menuCheckItem_Click(object sender, RoutedEventArgs e)
        {
            if (listViewPhoto.Items.Count > 0)
            {
                if (listViewPhoto.SelectedIndex >= 0 && listViewPhoto.SelectedIndex < listViewPhoto.Items.Count)
                {

                    int listViewPhotoCount = listViewPhoto.Items.Count;
                    if (listViewPhotoCount == 0)
                        return;

                    int iCurIndex = listViewPhoto.SelectedIndex;
                    PhotoFileListData.PhotoFileListItem item = (listViewPhoto.ItemsSource as ObservableCollection<PhotoFileListData.PhotoFileListItem>)[iCurIndex];
                    // IsSelected is the item's own check flag, separate from list selection. This
                    // sets it only for the item at SelectedIndex.
                    item.IsSelected = true;
                }

            }
        }

        //-----------------------------------------------------
        private void menuUncheckItem_Click(object sender, RoutedEventArgs e)
        {
            if (listViewPhoto.Items.Count > 0)
            {
                if (listViewPhoto.SelectedIndex >= 0 && listViewPhoto.SelectedIndex < listViewPhoto.Items.Count)
                {

                    int listViewPhotoCount = listViewPhoto.Items.Count;
                    if (listViewPhotoCount == 0)
                        return;

                    int iCurIndex = listViewPhoto.SelectedIndex;
                    PhotoFileListData.PhotoFileListItem item = (listViewPhoto.ItemsSource as ObservableCollection<PhotoFileListData.PhotoFileListItem>)[iCurIndex];
                    item.IsSelected = false;
                }
            }
        }

        //-----------------------------------------------------
        private void menuCheckAll_Click(object sender, RoutedEventArgs e)
        {
            // Works through ItemsSource by index, setting the check flag on every item whether or
            // not it is shown selected.
            int listViewPhotoCount = listViewPhoto.Items.Count;
            if (listViewPhotoCount == 0)
                return;

            for (int i = 0; i < listViewPhotoCount; ++i)
            {
                PhotoFileListData.PhotoFileListItem item = (listViewPhoto.ItemsSource as ObservableCollection<PhotoFileListData.PhotoFileListItem>)[i];
                item.IsSelected = true;
            }

        }

        //-----------------------------------------------------
        private void menuUncheckAll_Click(object sender, RoutedEventArgs e)
        {
            // Clears the check flag on every item in ItemsSource.
            int listViewPhotoCount = listViewPhoto.Items.Count;
            if (listViewPhotoCount == 0)
                return;

            for (int i = 0; i < listViewPhotoCount; ++i)
            {
                PhotoFileListData.PhotoFileListItem item = (listViewPhoto.ItemsSource as ObservableCollection<PhotoFileListData.PhotoFileListItem>)[i];
                item.IsSelected = false;
            }
        }


        //-----------------------------------------------------
        public void menuDeleteItem_Click(Object sender, RoutedEventArgs e)
        {
            // Removes only the item at SelectedIndex, even when several items are selected, and
            // unlike the Delete key it does not start new previews afterwards.
            if (listViewPhoto.Items.Count > 0)
            {
                if (listViewPhoto.SelectedIndex >= 0 && listViewPhoto.SelectedIndex < listViewPhoto.Items.Count)
                {

                    int listViewPhotoCount = listViewPhoto.Items.Count;
                    if (listViewPhotoCount == 0)
                        return;

                    int iCurIndex = listViewPhoto.SelectedIndex;
                    PhotoFileListData.PhotoFileListItem item = (listViewPhoto.ItemsSource as ObservableCollection<PhotoFileListData.PhotoFileListItem>)[iCurIndex];



                    // Uses the same removal and view refresh as the Delete key path, so both views
                    // stay in step.
                    DeleteItemFromListViews(iCurIndex);
                    ICollectionView view = CollectionViewSource.GetDefaultView(listViewPhoto.ItemsSource);
                    view.Refresh();

                    int lastlistCount = listViewPhoto.Items.Count;
                    // Same empty-list reset as the Delete key handlers.
                    if (lastlistCount == 0)
                    {
                        imgSinglePreview.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/default_prev.png"));
                        imgDualPreview.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/default_prev.png"));
                        imgDualOriginal_Copy.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/default_prev.png"));
                        m_bDefaultImageLoaded = true;
                        imgSplitPreview.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/default_prev.png"));
                        button_SplitViewSlider.Visibility = Visibility.Hidden;
                        txt_Original.Visibility = Visibility.Hidden;
                        scrollSplitPreview.Visibility = Visibility.Hidden;

                        imgSingleOriginal.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/default_prev.png"));
                        imgDualOriginal.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/default_prev.png"));
                        imgSplitOriginal.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/default_prev.png"));

                        mainWindow.EnableMenuItems(false);
                    }
                }
            }
        }

        public void menuDeleteAll_Click(Object sender, RoutedEventArgs e)
        {
            // An empty list returns at once, leaving the current previews and menu state as they
            // are.
            int listViewPhotoCount = listViewPhoto.Items.Count;
            if (listViewPhotoCount == 0)
                return;


            (listViewPhoto.ItemsSource as ObservableCollection<PhotoFileListData.PhotoFileListItem>).Clear();
            try
            {
                // Items.Clear throws when an ItemsControl is filled through ItemsSource. The catch
                // keeps that case from stopping the reset that follows.
                imgViewPhoto.Items.Clear();
            }
            catch
            {
            }
            // Recounts the items now that the collection is empty.
            CountItems();

            // The previews are reset whether or not the clear above succeeded.
            imgSinglePreview.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/default_prev.png"));
            imgDualPreview.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/default_prev.png"));
            imgDualOriginal_Copy.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/default_prev.png"));
            m_bDefaultImageLoaded = true;
            imgSplitPreview.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/default_prev.png"));
            button_SplitViewSlider.Visibility = Visibility.Hidden;
            txt_Original.Visibility = Visibility.Hidden;
            scrollSplitPreview.Visibility = Visibility.Hidden;

            imgSingleOriginal.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/default_prev.png"));
            imgDualOriginal.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/default_prev.png"));
            imgSplitOriginal.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/default_prev.png"));

            mainWindow.EnableMenuItems(false);

        }






        //=====================================================
        // 사이즈 확장/축소
        //-----------------------------------------------------
        private void checkChangeDisplaysize_Checked(object sender, RoutedEventArgs e)
        {
            // Each control is checked for null first, so the handler simply returns if it runs
            // before these elements exist, for example while the XAML is still being loaded.
            if (stackFitImage == null) return;
            if (stackScaling == null) return;
            if (stackDisplaySize == null) return;
            if (comboSize == null) return;
            if (txtTabOutputSize == null) return;

            try
            {
                comboSize.IsEnabled = true;
                stackDisplaySize.Visibility = Visibility.Visible;
                stackScaling.Visibility = Visibility.Visible;
                stackFitImage.Visibility = Visibility.Visible;

                try
                {
                    // Shows the chosen size's text on the output tab. With no selection, or with
                    // content that is not a string, the exception is swallowed and the old text
                    // stays.
                    txtTabOutputSize.Text = (String)((ComboBoxItem)comboSize.Items[comboSize.SelectedIndex]).Content;
                }
                catch
                {
                }
            }
            catch { }
        }
        //-----------------------------------------------------
        private void checkChangeDisplaysize_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Turning resizing off disables the size list, hides its panels and shows "-" as
                // the output size.
                comboSize.IsEnabled = false;
                stackDisplaySize.Visibility = Visibility.Hidden;
                stackScaling.Visibility = Visibility.Hidden;
                stackFitImage.Visibility = Visibility.Hidden;

                txtTabOutputSize.Text = "-";
            }
            catch { }
        }
        //-----------------------------------------------------
        private void comboSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A SelectedIndex of -1, such as while the list is being cleared, would fail the item
            // lookup, so it is rejected first.
            if (comboSize.SelectedIndex < 0 || comboSize.SelectedIndex >= comboSize.Items.Count)
                return;

            try
            {
                txtTabOutputSize.Text = (String)((ComboBoxItem)comboSize.Items[comboSize.SelectedIndex]).Content;
            }
            catch
            {
            }
        }
        //-----------------------------------------------------
        private void comboSize_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }
        //-----------------------------------------------------
        private void comboSize_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }
        //-----------------------------------------------------
        private void btnAddResolution_Click(object sender, RoutedEventArgs e)
        {
            wndAddResolution win = new wndAddResolution();
            bool? bRes = win.ShowDialog();
            // ShowDialog returns a nullable bool. Only an explicit true, and not false or null,
            // adds the size to the profile.
            if (bRes == true)
            {
                AddSizeToProfile();
            }
        }
        //-----------------------------------------------------
        private void btnDelResolution_Click(object sender, RoutedEventArgs e)
        {
            wndDelResolution win = new wndDelResolution();
            bool? bRes = win.ShowDialog();
            if (bRes == true)
            {
                // As with adding: the size is removed only when the dialog returns true.
                DelSizeFromProfile();
            }
        }



        //=====================================================
        //-----------------------------------------------------
        private void comboScaling_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }




        //=====================================================
        // 화질 조절
        //-----------------------------------------------------
        private void checkEnhance_Checked(object sender, RoutedEventArgs e)
        {
            // While bUseForAll is set, the whole handler is skipped, including the panel change
            // and the flag, so the checkbox can change state without any effect here.
            if (bUseForAll == true)
                return;

            if (stackEnhance != null)
            {
                stackEnhance.Visibility = Visibility.Visible;
            }

            // EnhancePreview reads bEnhanceAll again from checkEnhance, so this value matters only
            // until that call.
            bEnhanceAll = true;

            if (bgPreview == null || bgEnhance == null)
                return;

            try
            {
                // If a worker is already running, this change is dropped and not queued. The
                // preview then reflects the next change made after the workers finish.
                if (bgPreview.IsBusy == true || bgEnhance.IsBusy == true)
                    return;
            }
            catch
            {
                return;
            }
            //8----------------
            EnhancePreview();
            OriginalPreview();
            //8----------------
        }
        //-----------------------------------------------------
        private void checkEnhance_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bUseForAll == true)
                return;

            // Hiding the panel is wrapped in a try, so a missing panel does not stop the flag
            // update and preview refresh below.
            try { stackEnhance.Visibility = Visibility.Hidden; }
            catch { }

            bEnhanceAll = false;

            try
            {
                if (bgPreview.IsBusy == true || bgEnhance.IsBusy == true)
                    return;
            }
            catch
            {
                return;
            }
            //8----------------
            EnhancePreview();
            OriginalPreview();
            //8----------------
        }
        //-----------------------------------------------------
        private void UpdateQuality()
        {
            if (bUseForAll == true)
                return;

            // The stored value is the slider position plus iEnhanceOffset, not the raw position.
            // EnhancePreview recomputes it the same way.
            iSliderValueAll = (int)(qualitySlider.Value + iEnhanceOffset);

            if (bgPreview == null || bgEnhance == null)
                return;

            try
            {
                if (bgPreview.IsBusy == true || bgEnhance.IsBusy == true)
                    return;
            }
            catch
            {
                return;
            }
            EnhancePreview();
            OriginalPreview();

        }
        //-----------------------------------------------------
        // enhance
        private void qualitySlider_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Refreshes the preview when a key is released on the slider, so that arrow-key
            // changes reach the preview.
            UpdateQuality();
        }

        //-----------------------------------------------------
        // enhance
        private void qualitySlider_ValueChanged(object sender, RoutedEventArgs e)
        {
        }
        //-----------------------------------------------------
        // enhance
        private void qualitySlider_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The preview follows a mouse drag only when the button is released. ValueChanged is
            // left empty so that intermediate positions do not start workers.
            UpdateQuality();
        }
        //-----------------------------------------------------
        private void checkAutoColor_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bUseForAll == true)
                return;

            // Recorded and then applied through UpdateQuality, which also honours bUseForAll and
            // the busy check.
            bAutoColorAll = false;
            UpdateQuality();
        }
        //-----------------------------------------------------
        private void checkAutoColor_Checked(object sender, RoutedEventArgs e)
        {
            if (bUseForAll == true)
                return;

            bAutoColorAll = true;
            UpdateQuality();
        }

        //-----------------------------------------------------
        // auto optimize
        private void checkAutoOptimize_Checked(object sender, RoutedEventArgs e)
        {
            if (bUseForAll == true)
                return;

            // Auto optimize hides the manual enhance panel. Unchecking it shows the panel again.
            bAutoOptimize = true;

            stackManuelEnhance.Visibility = Visibility.Hidden;
            UpdateQuality();
        }
        //-----------------------------------------------------
        // auto optimize
        private void checkAutoOptimize_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bUseForAll == true)
                return;

            bAutoOptimize = false;

            stackManuelEnhance.Visibility = Visibility.Visible;
            UpdateQuality();
        }




        //-----------------------------------------------------
        // 원본 이미지 로딩
        private void OriginalPreview()
        {

            // Starts bgPreview for the current selection, using the path and angle stored by the
            // selection handler.
            int iSelIndex = -1;

            try
            {
                iSelIndex = listViewPhoto.SelectedIndex;
            }
            catch
            { return; }

            // No selection, or an exception reading SelectedIndex, means there is nothing to load.
            if (iSelIndex < 0)
                return;

            if (listViewPhoto.Items.Count > 0)
            {
                // Only one original load runs at a time. A call made while it is busy is ignored
                // and not queued.
                if (bgPreview.IsBusy == true)
                    return;

                {
                    gridWorking.Visibility = Visibility.Visible;
                    // Records which list index this preview is for.
                    iCurPreviewIndex = iSelIndex;
                    // Cleared before the run, so the completion handler reports only an error from
                    // this run.
                    sErrorMsgPreview = null;
                    //******************
                    bgPreview.RunWorkerAsync(new object[] { sCurImagePath, iCurAngle });
                    //******************
                }
            }
        }

        //-----------------------------------------------------
        private void bgPreview_DoWork_Old(object sender, DoWorkEventArgs e)
        {
        }
        //-----------------------------------------------------
        private void bgPreview_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Runs on a BackgroundWorker thread. It gets the path and angle as they were at the
            // start, since the UI thread can change the fields mid-run, and returns a frozen
            // BitmapSource through e.Result.
            object[] args = (object[])e.Argument;
            // Set to null first so that a failure while creating any library object can return
            // with nothing loaded.
            HDX4ImageProcessorLoader libLoader = null;
            LibPPImageProcessor.CPPImageProcessor libObj = null;
            LibPPImageProcessor.IPPImageRotation rotator = null;
            LibPPImageProcessor.IPPImage img1 = null;
            LibPPImageProcessor.IPPImage img2 = null;
            LibPPImageProcessor.IPPResizerFilter resizer = null;
            try
            {
                // If the library objects cannot be created, the worker returns with no result and
                // no message, so the completion handler shows nothing and only hides the working
                // state.
                libLoader = new HDX4ImageProcessorLoader(true);
                libObj = libLoader.GetHDX4ImageProcessorObject();
                resizer = libLoader.GetResizer();
                rotator = libLoader.GetImageRotator();
                // Two image objects: img1 is loaded from the file, and img2 is the target when a
                // rotation is done.
                img1 = libLoader.GetImage2(libObj);
                img2 = libLoader.GetImage2(libObj);
            }
            catch
            {
                return;
            }

            try
            {
                try
                {
                    LibPPImageProcessor.EVPLImageFileFormat fileFormat;
                    // A file the library cannot load also ends the worker with no result and no
                    // error message.
                    img1.LoadFromFile((string)args[0], out fileFormat);
                }
                catch
                {
                    return;
                }
                // Only 90, 180 and 270 rotate the image. Any other angle, such as 0, leaves the
                // loaded image as it is. 270 is done as a 90 degree anticlockwise turn.
                switch ((int)args[1])
                {
                    case 90:
                        rotator.SetWorkMode(LibPPImageProcessor.EVPImageRotationMode.VPROTATIONMODE_CLOCKWISE_90_DEGREE);
                        rotator.Process(img1, img2);
                        // After a rotation img1 points at the rotated image, so the code that
                        // follows always reads from img1.
                        img1 = img2;
                        break;
                    case 180:
                        rotator.SetWorkMode(LibPPImageProcessor.EVPImageRotationMode.VPROTATIONMODE_CLOCKWISE_180_DEGREE);
                        rotator.Process(img1, img2);
                        img1 = img2;
                        break;
                    case 270:
                        rotator.SetWorkMode(LibPPImageProcessor.EVPImageRotationMode.VPROTATIONMODE_ANTICLOCKWISE_90_DEGREE);
                        rotator.Process(img1, img2);
                        img1 = img2;
                        break;
                    default:
                        break;
                }

                LibPPImageProcessor.EVPLImagePixelFormat iPixelFormat;
                int iWidth = -1, iHeight = -1;


                img1.GetPixelFormat(out iPixelFormat);

                img1.GetSize(out iWidth, out iHeight);

                // Only RGB8 and RGBA8 are handled. Any other format leaves bpp at 0, so the rows
                // copy nothing and BitmapSource.Create fails, which lands in sErrorMsgPreview.
                int bpp = 0;
                if (iPixelFormat == LibPPImageProcessor.EVPLImagePixelFormat.VPLPIXELFORMAT_RGB8)
                    bpp = 24;
                if (iPixelFormat == LibPPImageProcessor.EVPLImagePixelFormat.VPLPIXELFORMAT_RGBA8)
                    bpp = 32;

                MemoryStream memStream = new MemoryStream();
                // One row buffer. Width 1000 at RGB8 gives 1000 * (24 / 8) = 3000 bytes.
                byte[] handledata = new byte[iWidth * (bpp / 8)];
                int line, offset;
                img1.GetDataLineProperties(out line, out offset);

                // The buffer is pinned so the library can write each row into it at a fixed
                // address. The handle is freed once all rows are copied.
                GCHandle pinnedHandle = GCHandle.Alloc(handledata, GCHandleType.Pinned);
                IntPtr handleptr = pinnedHandle.AddrOfPinnedObject();
                for (int rIndex = 0; rIndex < iHeight; ++rIndex)
                {
                    // Each row is copied into the pinned buffer and then appended to the stream,
                    // so the stream ends up holding iHeight rows with no padding.
                    img1.GetDataLine(rIndex, handleptr, iWidth * (bpp / 8), iWidth * (bpp / 8), 0);
                    memStream.Write(handledata, 0, iWidth * (bpp / 8));
                }
                pinnedHandle.Free();

                // Width 1000 and height 800 at RGB8 give 3000 * 800 = 2,400,000 bytes.
                byte[] data = memStream.ToArray();
                // The rows hold 3 bytes a pixel for RGB8 and 4 for RGBA8, so the format follows.
                PixelFormat pxlFormat = (bpp == 24) ? PixelFormats.Bgr24 : PixelFormats.Bgr32;
                // The stride is rounded up to whole bytes. Width 1000 at 32 bits gives (32000 + 7)
                // / 8 = 4000, and at 24 bits 3000, the same row length the copy above writes.
                int rawStride = (iWidth * pxlFormat.BitsPerPixel + 7) / 8;
                // The bitmap is built at 96 DPI with no palette, and its stride must match the row
                // length used above.
                BitmapSource svrSource = BitmapSource.Create(iWidth, iHeight, 96, 96, pxlFormat, null, data, rawStride);

                // Freezing lets the bitmap made on this worker thread be used by the UI thread in
                // the completion handler.
                svrSource.Freeze();
                e.Result = svrSource;

            }
            catch (Exception se)
            {
                // The message is stored in a field and not thrown, so RunWorkerCompleted can show
                // it after reading any result.
                sErrorMsgPreview = se.Message;
            }

        }
        //-----------------------------------------------------
        private void bgPreview_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread. The same frozen bitmap is shared by the four original-image
            // controls, and the split-view controls are shown again.
            if (e.Result != null)
            {
                BitmapSource bt = e.Result as BitmapSource;
                imgSingleOriginal.Source = bt;
                imgDualOriginal.Source = bt;
                imgDualOriginal_Copy.Source = bt;
                imgSplitOriginal.Source = bt;
                button_SplitViewSlider.Visibility = Visibility.Visible;
                txt_Original.Visibility = Visibility.Visible;
                scrollSplitPreview.Visibility = Visibility.Visible;
            }

            // The error window is shown without blocking. FinalizePreview still runs after it.
            if (sErrorMsgPreview != null)
            {
                wndMessage win = new wndMessage(sErrorMsgPreview);
                win.Show();
            }

            // Runs whether the load succeeded, failed with a message, or returned early with
            // neither.
            FinalizePreview();
        }

        //-----------------------------------------------------
        // 화질 보여주기
        private void EnhancePreview()
        {

            // Reads all enhancement settings from the controls into fields, then starts bgEnhance
            // with the same path and angle as the original preview.
            int iSelIndex = -1;

            try
            {
                iSelIndex = listViewPhoto.SelectedIndex;
            }
            catch
            { return; }

            if (iSelIndex < 0)
                return;

            if (listViewPhoto.Items.Count > 0)
            {
                // As with bgPreview, a call while bgEnhance is running is ignored.
                if (bgEnhance.IsBusy == true)
                    return;

                {
                    gridWorking.Visibility = Visibility.Visible;

                    // 개별 화질 값
                    bEnhanceSingle = false;
                    bAutoColorSingle = false;
                    iSliderValueSingle = 0;
                    if (checkEnhanceSingle.IsChecked == true) bEnhanceSingle = true;
                    if (checkAutoColorSingle.IsChecked == true) bAutoColorSingle = true;
                    // The single-item slider gets the same offset as the whole-list slider.
                    iSliderValueSingle = (int)(qualitySliderSingle.Value + iEnhanceOffset);

                    // 전체 화질 값
                    bEnhanceAll = false;
                    bAutoColorAll = false;
                    iSliderValueAll = 0;
                    if (checkEnhance.IsChecked == true) bEnhanceAll = true;
                    if (checkAutoColor.IsChecked == true) bAutoColorAll = true;
                    iSliderValueAll = (int)(qualitySlider.Value + iEnhanceOffset);
                    bAutoOptimize = false;
                    if (checkAutoOptimize.IsChecked == true) bAutoOptimize = true;

                    // EnhancePreview and OriginalPreview both write iCurPreviewIndex. They are
                    // called back to back, so both store the same index.
                    iCurPreviewIndex = iSelIndex;
                    // Cleared before starting, so a message from an earlier enhance run is not
                    // reported again.
                    sErrorMsgEnhance = null;
                    //******************
                    bgEnhance.RunWorkerAsync(new object[] { sCurImagePath, iCurAngle });
                    //******************
                }
            }
        }

        //-----------------------------------------------------
        private void bgEnhance_DoWork_Old(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
        }
    }
}
