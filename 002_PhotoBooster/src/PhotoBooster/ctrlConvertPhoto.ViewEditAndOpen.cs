/*
 * Code-behind for the photo conversion control. It covers the fit-to-window view, a press-and-hold
 * compare button, and drag-to-pan in the single, dual and split layouts. It also rotates the
 * selected photo in 90-degree steps, copies per-image settings to every photo, reads EXIF fields
 * and loads files from dialogs, a folder, the camera window or the command line. Each drag runs
 * through three shared fields: refPoint, hInitOffset and vInitOffset. A MouseLeftButtonDown
 * handler records them, and the matching MouseMove computes new scroll offsets from them. Loaded
 * photos go into two parallel lists, the ObservableCollection behind listViewPhoto and the
 * thumbnail items of imgViewPhoto, which are added to and removed from together so one index names
 * the same photo in both. Most setting changes redraw the preview through EnhancePreview and then
 * OriginalPreview, and only when neither background worker is busy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Threading;
using PhotoBooster;

using Ralbevel.Localization;

using System.Windows.Forms;
using System.Runtime.CompilerServices;

using SuperEasySplash;

namespace PhotoBooster
{
    /// <summary>
    /// Interaktionslogik für ctrlConvertPhoto.xaml
    /// </summary>
    public partial class ctrlConvertPhoto : System.Windows.Controls.UserControl
    {
        #region >>> standard view
        /// <summary>
        /// Switches every image pane to fit mode. The mode is stored in eViewSize and the view-size
        /// caption is set from the translation resources.
        /// </summary>
        public void btnViewFitSize_Click(object sender, RoutedEventArgs e)
        {
            eViewSize = ViewSize.Fit;
            txtTabViewSize.Text = TranslationManager.Instance.GetString("IDS_MNU_T0_VIEW_FITSIZE");

            // With scrolling disabled, each ScrollViewer lays its content out at the viewport
            // size, so the images are fitted to the visible area instead of scrolling.
            this.scrollListPreview.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            this.scrollListPreview.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;

            this.scrollListOriginal.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            this.scrollListOriginal.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;

            this.scrollDualPreview.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            this.scrollDualPreview.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;

            this.scrollDualOriginal.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            this.scrollDualOriginal.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;

            this.scrollSplitPreview.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            this.scrollSplitPreview.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;

            this.scrollSplitOriginal.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            this.scrollSplitOriginal.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;

            // Uniform stretch scales each image to fit its area while keeping its aspect ratio, so
            // the picture is not distorted.
            this.imgSingleOriginal.Stretch = System.Windows.Media.Stretch.Uniform;
            this.imgSinglePreview.Stretch = System.Windows.Media.Stretch.Uniform;

            this.imgDualOriginal.Stretch = System.Windows.Media.Stretch.Uniform;
            this.imgDualPreview.Stretch = System.Windows.Media.Stretch.Uniform;

            this.imgSplitOriginal.Stretch = System.Windows.Media.Stretch.Uniform;
            this.imgSplitPreview.Stretch = System.Windows.Media.Stretch.Uniform;

            // NaN is WPF's Auto size; clearing any explicit width and height lets the image take
            // its size from the fitted layout.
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
        #endregion

        #region >>> top compare view

        /// <summary>
        /// While the compare button is pressed, the single view shows the original image and its
        /// caption in place of the enhanced one. The Preview (tunnelling) event runs before the
        /// button's own click handling.
        /// </summary>
        private void btnViewCompare_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.imgSingleOriginal.Visibility = System.Windows.Visibility.Visible;
            this.imgSinglePreview.Visibility = System.Windows.Visibility.Hidden;

            this.txtCompareEnhanced.Visibility = System.Windows.Visibility.Hidden;
            this.txtCompareOriginal.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Releasing the button restores the enhanced preview and its caption; this is the exact
        /// reverse of the press handler.
        /// </summary>
        private void btnViewCompare_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.imgSinglePreview.Visibility = System.Windows.Visibility.Visible;
            this.imgSingleOriginal.Visibility = System.Windows.Visibility.Hidden;

            this.txtCompareEnhanced.Visibility = System.Windows.Visibility.Visible;
            this.txtCompareOriginal.Visibility = System.Windows.Visibility.Hidden;
        }
        #endregion 

        #region Standard

        /// <summary>
        /// Starts a pan: stores the pointer position and the current scroll offsets of
        /// scrollListPreview in the shared drag fields. Marking the event handled stops it from
        /// routing further.
        /// </summary>
        private void imgSinglePreview_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            refPoint = Mouse.GetPosition(null);
            hInitOffset = this.scrollListPreview.HorizontalOffset;
            vInitOffset = this.scrollListPreview.VerticalOffset;
            e.Handled = true;
        }

        /// <summary>
        /// Nothing to reset: the drag ends by itself because the MouseMove handlers check
        /// Mouse.LeftButton on every move.
        /// </summary>
        private void imgSinglePreview_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Pans the enhanced single view by the distance dragged. It first calls the original
        /// view's handler, so both scroll viewers take the same offset from the same baseline.
        /// </summary>
        private void imgSinglePreview_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                imgSingleOriginal_MouseMove(sender, e);

                System.Windows.Point currPoint = Mouse.GetPosition(null);
                // The content follows the pointer. Example: press at X=300 with offset 50, move to
                // X=260, and h = 300 - 260 + 50 = 90, scrolling 40 further right.
                double h = refPoint.X - currPoint.X + hInitOffset;
                double v = refPoint.Y - currPoint.Y + vInitOffset;

                // A negative offset only arises when dragging past the left or top edge; it is
                // skipped, leaving that axis where it was.
                if (h >= 0)
                    this.scrollListPreview.ScrollToHorizontalOffset(h);

                if (v >= 0)
                    this.scrollListPreview.ScrollToVerticalOffset(v);
            }
        }

        /// <summary>
        /// Same baseline capture as the preview pane, but it reads the offsets of
        /// scrollListOriginal. A press on either pane overwrites the shared fields.
        /// </summary>
        private void imgSingleOriginal_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            refPoint = Mouse.GetPosition(null);
            hInitOffset = this.scrollListOriginal.HorizontalOffset;
            vInitOffset = this.scrollListOriginal.VerticalOffset;
            e.Handled = true;
        }

        private void imgSingleOriginal_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Pans scrollListOriginal using the shared baseline. It is also called by
        /// imgSinglePreview_MouseMove to keep the two single-view panes together.
        /// </summary>
        private void imgSingleOriginal_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                System.Windows.Point currPoint = Mouse.GetPosition(null);
                double h = refPoint.X - currPoint.X + hInitOffset;
                double v = refPoint.Y - currPoint.Y + vInitOffset;

                if (h >= 0)
                    this.scrollListOriginal.ScrollToHorizontalOffset(h);

                if (v >= 0)
                    this.scrollListOriginal.ScrollToVerticalOffset(v);
            }
        }

        #endregion

        #region Dual

        private void imgDualOriginal_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            refPoint = Mouse.GetPosition(null);
            hInitOffset = this.scrollDualOriginal.HorizontalOffset;
            vInitOffset = this.scrollDualOriginal.VerticalOffset;
            e.Handled = true;
        }

        private void imgDualOriginal_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Pans the dual original pane and mirrors the move to the dual preview pane.
        /// </summary>
        private void imgDualOriginal_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                // The partner is called with a null sender, so its own sender check fails and it
                // does not call back. That null sender is what stops the two handlers from
                // recursing into each other.
                if ((System.Windows.Controls.Image)sender == this.imgDualOriginal)
                    imgDualPreview_MouseMove(null, null);

                System.Windows.Point currPoint = Mouse.GetPosition(null);
                double h = refPoint.X - currPoint.X + hInitOffset;
                double v = refPoint.Y - currPoint.Y + vInitOffset;

                if (h >= 0)
                    this.scrollDualOriginal.ScrollToHorizontalOffset(h);

                if (v >= 0)
                    this.scrollDualOriginal.ScrollToVerticalOffset(v);
            }
        }

        /// <summary>
        /// Stores the drag baseline from scrollDualPreview; the partner pane reuses the same
        /// baseline when it is moved along.
        /// </summary>
        private void imgDualPreview_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            refPoint = Mouse.GetPosition(null);
            hInitOffset = this.scrollDualPreview.HorizontalOffset;
            vInitOffset = this.scrollDualPreview.VerticalOffset;
            e.Handled = true;
        }

        private void imgDualPreview_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// The mirror of imgDualOriginal_MouseMove: it pans scrollDualPreview and forwards to the
        /// original pane only when the real event came from imgDualPreview.
        /// </summary>
        private void imgDualPreview_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                if ((System.Windows.Controls.Image)sender == this.imgDualPreview)
                    imgDualOriginal_MouseMove(null, null);

                System.Windows.Point currPoint = Mouse.GetPosition(null);
                double h = refPoint.X - currPoint.X + hInitOffset;
                double v = refPoint.Y - currPoint.Y + vInitOffset;

                if (h >= 0)
                    this.scrollDualPreview.ScrollToHorizontalOffset(h);

                if (v >= 0)
                    this.scrollDualPreview.ScrollToVerticalOffset(v);
            }
        }

        #endregion

        #region Split

        private void imgSplitPreview_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            refPoint = Mouse.GetPosition(null);
            hInitOffset = this.scrollSplitPreview.HorizontalOffset;
            vInitOffset = this.scrollSplitPreview.VerticalOffset;
            e.Handled = true;
        }

        private void imgSplitPreview_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Split-view pan, built like the dual pair. A move over the preview image also moves the
        /// original pane, and the null sender in the forwarded call stops the echo back.
        /// </summary>
        private void imgSplitPreview_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                if ((System.Windows.Controls.Image)sender == this.imgSplitPreview)
                    imgSplitOriginal_MouseMove(null, null);

                System.Windows.Point currPoint = Mouse.GetPosition(null);
                double h = refPoint.X - currPoint.X + hInitOffset;
                double v = refPoint.Y - currPoint.Y + vInitOffset;

                if (h >= 0)
                    this.scrollSplitPreview.ScrollToHorizontalOffset(h);

                if (v >= 0)
                    this.scrollSplitPreview.ScrollToVerticalOffset(v);
            }
        }

        private void imgSplitOriginal_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            refPoint = Mouse.GetPosition(null);
            hInitOffset = this.scrollSplitOriginal.HorizontalOffset;
            vInitOffset = this.scrollSplitOriginal.VerticalOffset;
            e.Handled = true;
        }

        private void imgSplitOriginal_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Pans the split original pane and, when it is the real event source, the split preview
        /// pane too.
        /// </summary>
        private void imgSplitOriginal_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                if ((System.Windows.Controls.Image)sender == this.imgSplitOriginal)
                    imgSplitPreview_MouseMove(null, null);

                System.Windows.Point currPoint = Mouse.GetPosition(null);
                double h = refPoint.X - currPoint.X + hInitOffset;
                double v = refPoint.Y - currPoint.Y + vInitOffset;

                if (h >= 0)
                    this.scrollSplitOriginal.ScrollToHorizontalOffset(h);

                if (v >= 0)
                    this.scrollSplitOriginal.ScrollToVerticalOffset(v);
            }
        }

        #endregion

        #region rotation

        /// <summary>
        /// Rotates the selected photo a quarter turn counter-clockwise by updating its stored
        /// Angle. The preview is redrawn only when both background workers exist and are idle.
        /// </summary>
        public void btnEditRotateLeft_Click(object sender, RoutedEventArgs e)
        {
            // are images selected?
            if (!(this.listViewPhoto.Items.Count > 0))
                return;

            if (this.listViewPhoto.SelectedIndex < 0 || this.listViewPhoto.SelectedIndex >= this.listViewPhoto.Items.Count)
                return;

            // how many images?
            int iImageCount = this.listViewPhoto.Items.Count;

            if (iImageCount == 0)
                return;

            // rotate left
            int iIndex = this.listViewPhoto.SelectedIndex;
            // SelectedIndex is used directly as an index into the ItemsSource collection, so the
            // list view's item order must match the collection order.
            PhotoFileListData.PhotoFileListItem selectedItem =
                   (this.listViewPhoto.ItemsSource as ObservableCollection<PhotoFileListData.PhotoFileListItem>)[iIndex];

            int iAngle = selectedItem.Angle;

            // The angle is kept clockwise in steps of 90 within 0 to 359, so left subtracts 90.
            // Wraps below zero. For example, 0 - 90 = -90 becomes 360 + (-90) = 270.
            iAngle -= 90;

            if (iAngle < 0)
            {
                iAngle = 360 + iAngle;
            }

            selectedItem.Angle = iAngle;
            // The last applied angle is also kept in iCurAngle, which btnEditUseForAll_Click later
            // copies to every photo.
            this.iCurAngle = iAngle;

            // refresh display when not busy
            if (this.bgPreview == null || this.bgEnhance == null)
                return;

            // If either worker is still running, the new angle stays stored on the item but the
            // display is not refreshed now. An exception while checking is treated the same way.
            try
            {
                if (this.bgPreview.IsBusy || this.bgEnhance.IsBusy)
                {
                    return;
                }
            }
            catch
            {
                return;
            }

            // The enhanced preview is rebuilt before the original preview, in the same order as
            // every other refresh in this control.
            this.EnhancePreview();
            this.OriginalPreview();

        }

        /// <summary>
        /// Clockwise rotation, with the same guards as rotate left. There is no separate null check
        /// on the workers: a null worker throws inside the try, and the catch returns without
        /// refreshing.
        /// </summary>
        public void btnEditRotateRight_Click(object sender, RoutedEventArgs e)
        {
            // are images selected?
            if (!(this.listViewPhoto.Items.Count > 0))
                return;

            if (this.listViewPhoto.SelectedIndex < 0 ||
                this.listViewPhoto.SelectedIndex >= this.listViewPhoto.Items.Count)
            {
                return;
            }

            int iImageCount = this.listViewPhoto.Items.Count;

            if (iImageCount == 0)
                return;

            // rotate right
            int iIndex = this.listViewPhoto.SelectedIndex;
            PhotoFileListData.PhotoFileListItem selectedItem =
            (this.listViewPhoto.ItemsSource as ObservableCollection<PhotoFileListData.PhotoFileListItem>)[iIndex];

            int iAngle = selectedItem.Angle;

            // For example, 270 + 90 = 360 wraps to 0.
            iAngle += 90;

            // Angles only move in steps of 90 from a value below 360, so reaching 360 can only
            // mean a full turn, and it resets to 0.
            if (iAngle >= 360)
            {
                iAngle = 0;
            }

            selectedItem.Angle = iAngle;
            this.iCurAngle = iAngle;

            // update preview
            try
            {
                if (this.bgPreview.IsBusy || this.bgEnhance.IsBusy)
                    return;
            }
            catch
            {
                return;
            }

            EnhancePreview();
            OriginalPreview();
        }
        #endregion

        #region > edit use for all
        /// <summary>
        /// Copies the single-image settings to every photo. It runs only when checkEnhanceSingle is
        /// not false, which means checked or indeterminate, and only while a valid item is
        /// selected.
        /// </summary>
        private void btnEditUseForAll_Click(object sender, RoutedEventArgs e)
        {
            if (this.checkEnhanceSingle.IsChecked != false)
            {
                // are images selected?
                if (!(this.listViewPhoto.Items.Count > 0))
                    return;

                if (this.listViewPhoto.SelectedIndex < 0 ||
                    this.listViewPhoto.SelectedIndex >= this.listViewPhoto.Items.Count)
                    return;

                // bUseForAll is held true while every photo and the global controls are updated,
                // and is cleared again at the end.
                this.bUseForAll = true;

                int iImageCount = this.listViewPhoto.Items.Count;

                for (int n = 0; n < iImageCount; n++)
                {
                    PhotoFileListData.PhotoFileListItem selectedItem =
                          (this.listViewPhoto.ItemsSource as ObservableCollection<PhotoFileListData.PhotoFileListItem>)[n];

                    // Every photo gets iCurAngle, the angle set by the most recent rotate click,
                    // not a value read from the selected item.
                    selectedItem.Angle = iCurAngle;
                }

                // check single option
                this.checkEnhance.IsChecked = true;

                // The global controls take over the single-image values: auto-optimize is turned
                // off, the quality slider copies the single slider, and auto color copies the
                // single auto-color box.
                this.checkAutoOptimize.IsChecked = false;
                this.qualitySlider.Value = this.qualitySliderSingle.Value;

                this.checkAutoColor.IsChecked = this.checkAutoColorSingle.IsChecked;

                this.bUseForAll = false;
                // Unchecking raises checkEnhanceSingle_Unchecked, which clears IsSingleSelect on
                // the selected item, hides the single panel and refreshes the preview.
                this.checkEnhanceSingle.IsChecked = false;
            }
        }
        #endregion

        #region > previous file in list / next file in list

        /// <summary>
        /// Selects the previous photo. Nothing happens on an empty list, an invalid selection or
        /// when the first item is already selected.
        /// </summary>
        private void btnEditBack_Click(object sender, RoutedEventArgs e)
        {
            int iImageCount = this.listViewPhoto.Items.Count;

            if (!(iImageCount > 0))
                return;

            if (this.listViewPhoto.SelectedIndex < 0 ||
                this.listViewPhoto.SelectedIndex >= iImageCount)
            {
                return;
            }

            int iIndex = this.listViewPhoto.SelectedIndex;

            if (iIndex - 1 < 0)
                return;

            this.listViewPhoto.SelectedIndex = iIndex - 1;
            listViewPhoto_PreviewMouseLeftButtonUp(null, null);
        }

        /// <summary>
        /// Selects the next photo. Example: with 5 photos and index 4 selected, 4 + 1 &gt;= 5, so
        /// it stops at the last item.
        /// </summary>
        private void btnEditNext_Click(object sender, RoutedEventArgs e)
        {
            int iImageCount = this.listViewPhoto.Items.Count;

            if (!(iImageCount > 0))
                return;

            if (this.listViewPhoto.SelectedIndex < 0 ||
                this.listViewPhoto.SelectedIndex >= iImageCount)
            {
                return;
            }

            int iIndex = this.listViewPhoto.SelectedIndex;

            if (iIndex + 1 >= iImageCount)
                return;

            this.listViewPhoto.SelectedIndex = iIndex + 1;
            listViewPhoto_PreviewMouseLeftButtonUp(null, null);
        }


        #endregion

        #region Edit single image
        /// <summary>
        /// Leaves per-image mode: hides the single-image panel, clears bEnhanceSingle and marks the
        /// selected photo as no longer single-edited before refreshing.
        /// </summary>
        private void checkEnhanceSingle_Unchecked(object sender, RoutedEventArgs e)
        {
            this.stackEnhanceSingle.Visibility = System.Windows.Visibility.Hidden;

            this.bEnhanceSingle = false;

            int index = -1;

            try
            {
                index = listViewPhoto.SelectedIndex;
            }
            catch
            {
                return;
            }

            if (index < 0)
                return;

            if (!(listViewPhoto.Items.Count > 0))
                return;

            PhotoFileListData.PhotoFileListItem selectedItem =
                (listViewPhoto.ItemsSource as ObservableCollection<PhotoFileListData.PhotoFileListItem>)[index];

            selectedItem.IsSingleSelect = false;

            // Errors from the busy check are swallowed here rather than returned, so
            // rectHideOptimize is still hidden when a worker is missing.
            try
            {
                if (!(this.bgPreview.IsBusy || this.bgEnhance.IsBusy))
                {
                    EnhancePreview();
                    OriginalPreview();
                }
            }
            catch
            {
            }

            this.rectHideOptimize.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Enters per-image mode. The selected photo is flagged and given the single slider's
        /// current value before the preview is rebuilt, so the refresh already uses these settings.
        /// </summary>
        private void checkEnhanceSingle_Checked(object sender, RoutedEventArgs e)
        {
            this.stackEnhanceSingle.Visibility = System.Windows.Visibility.Visible;
            this.bEnhanceSingle = true;

            int index = -1;

            try
            {
                index = listViewPhoto.SelectedIndex;
            }
            catch
            {
                return;
            }

            if (index < 0)
                return;

            if (!(listViewPhoto.Items.Count > 0))
                return;

            PhotoFileListData.PhotoFileListItem selectedItem =
                (listViewPhoto.ItemsSource as ObservableCollection<PhotoFileListData.PhotoFileListItem>)[index];

            selectedItem.IsSingleSelect = true;
            selectedItem.SingleEnhanceValue = (int)qualitySliderSingle.Value;

            try
            {
                if (!(this.bgPreview.IsBusy || this.bgEnhance.IsBusy))
                {
                    EnhancePreview();
                    OriginalPreview();
                }
            }
            catch
            {
            }

            this.rectHideOptimize.Visibility = System.Windows.Visibility.Visible;

        }

        private void qualitySliderSingle_ValueChanged(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The single slider's value is stored when the mouse button is released, so the preview is
        /// rebuilt once per drag and not for each value in between.
        /// </summary>
        private void qualitySliderSingle_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            int index = -1;

            try
            {
                index = listViewPhoto.SelectedIndex;
            }
            catch
            {
                return;
            }

            if (index < 0)
                return;

            if (!(listViewPhoto.Items.Count > 0))
                return;

            PhotoFileListData.PhotoFileListItem selectedItem =
                (listViewPhoto.ItemsSource as ObservableCollection<PhotoFileListData.PhotoFileListItem>)[index];

            // The item keeps the raw slider value while iSliderValueSingle adds iEnhanceOffset.
            // Example: slider 40 with an offset of 10 stores 40 on the item and 50 in the field.
            selectedItem.SingleEnhanceValue = (int)qualitySliderSingle.Value;
            this.iSliderValueSingle = (int)(qualitySliderSingle.Value + this.iEnhanceOffset);

            try
            {
                if (this.bgPreview.IsBusy || this.bgEnhance.IsBusy)
                {
                    return;
                }
            }
            catch
            {
                return;
            }

            EnhancePreview();
            OriginalPreview();
        }

        /// <summary>
        /// Turns on per-image auto color for the selected photo and in bAutoColorSingle, then
        /// refreshes when the workers are idle. Only this handler checks that listViewPhoto exists.
        /// </summary>
        private void checkAutoColorSingle_Checked(object sender, RoutedEventArgs e)
        {
            if (this.listViewPhoto == null)
            {
                return;
            }

            int index = -1;

            try
            {
                index = listViewPhoto.SelectedIndex;
            }
            catch
            {
                return;
            }

            if (index < 0)
                return;

            if (!(listViewPhoto.Items.Count > 0))
                return;

            PhotoFileListData.PhotoFileListItem selectedItem =
                (listViewPhoto.ItemsSource as ObservableCollection<PhotoFileListData.PhotoFileListItem>)[index];

            selectedItem.AutoColorSingle = true;
            this.bAutoColorSingle = true;

            try
            {
                if (this.bgPreview.IsBusy || this.bgEnhance.IsBusy)
                {
                    return;
                }
            }
            catch
            {
                return;
            }

            EnhancePreview();
            OriginalPreview();
        }

        /// <summary>
        /// Reverse of the Checked handler: clears auto color on the selected photo and in the
        /// field, then refreshes when idle.
        /// </summary>
        private void checkAutoColorSingle_Unchecked(object sender, RoutedEventArgs e)
        {
            int index = -1;

            try
            {
                index = listViewPhoto.SelectedIndex;
            }
            catch
            {
                return;
            }

            if (index < 0)
                return;

            if (!(listViewPhoto.Items.Count > 0))
                return;

            PhotoFileListData.PhotoFileListItem selectedItem =
                (listViewPhoto.ItemsSource as ObservableCollection<PhotoFileListData.PhotoFileListItem>)[index];

            selectedItem.AutoColorSingle = false;
            this.bAutoColorSingle = false;

            try
            {
                if (this.bgPreview.IsBusy || this.bgEnhance.IsBusy)
                {
                    return;
                }
            }
            catch
            {
                return;
            }

            EnhancePreview();
            OriginalPreview();
        }
        #endregion



        #region Exif Data
        /// <summary>
        /// Returns the value of the first property whose Id matches, decoded as text with the
        /// system default encoding and with NUL characters removed. It returns null when no
        /// property matches.
        /// </summary>
        private string ReadExifData(PropertyItem[] items, int nPropertyId)
        {
            foreach (var item in items)
            {
                if (item.Id == nPropertyId)
                {
                    return Encoding.Default.GetString(item.Value).Replace("\0", "");
                }
            }
            return null;
        }

        /// <summary>
        /// Copies the recognised EXIF fields into the photo item; any other property id is ignored.
        /// </summary>
        private void ReadExifData(PropertyItem[] items, PhotoFileListData.PhotoFileListItem photoItem)
        {
            foreach (var item in items)
            {
                switch (item.Id)
                {
                    case (int)ExifData.DateTime:
                        try
                        {
                            // EXIF stores dates as "YYYY:MM:DD HH:MM:SS". Splitting on ':' and ' '
                            // puts year, month and day in the first three entries, and the time
                            // parts are dropped.
                            string[] sTemp = Encoding.Default.GetString(item.Value).Replace("\0", "").Split(new char[] { ':', ' ' });
                            DateTime temp = new DateTime(System.Convert.ToInt32(sTemp[0]), System.Convert.ToInt32(sTemp[1]), System.Convert.ToInt32(sTemp[2]));
                            photoItem.FileCaptureDate = temp.ToShortDateString();
                        }
                        catch
                        {
                            // If the text cannot be parsed or gives an impossible date, the raw
                            // text is shown unchanged instead.
                            photoItem.FileCaptureDate = Encoding.Default.GetString(item.Value).Replace("\0", "");
                        }

                        break;
                    case (int)ExifData.Camera:
                        photoItem.FileCamera = Encoding.Default.GetString(item.Value).Replace("\0", "");
                        break;
                    case (int)ExifData.Software:
                        photoItem.FileSoftware = Encoding.Default.GetString(item.Value).Replace("\0", "");
                        break;

                    // gps stuff
                    case (int)ExifData.GpsLatitude:
                        // GPS coordinates are built from the raw property bytes and shown as text
                        // through the GPSRational type.
                        photoItem.FileGpsLatitude = (new Ralbevel.Util.GeoData.GPSRational(item.Value)).ToString();
                        break;
                    case (int)ExifData.GpsLongitude:
                        photoItem.FileGpsLongitude = (new Ralbevel.Util.GeoData.GPSRational(item.Value)).ToString();
                        break;
                    case 0x0003:
                        break;
                }
            }

        }
        #endregion

        #region file browsing and services

        /// <summary>
        /// Builds a list item from a file path. The name is the text between the last backslash and
        /// the last dot, and the format is the upper-cased text after the last dot. Example:
        /// "C:\Pics\beach.photo.jpg" gives name "beach.photo" and format "JPG".
        /// </summary>
        public PhotoFileListData.PhotoFileListItem GetPhotoItem(string sInputFile)
        {
            string sPhotoName = sInputFile.Remove(0, sInputFile.LastIndexOf("\\") + 1); // getting name from path
            sPhotoName = sPhotoName.Remove(sPhotoName.LastIndexOf("."));
            string sFileFormat = sInputFile.Remove(0, sInputFile.LastIndexOf(".") + 1);

            // FileInfo.Length throws if the file does not exist, so the caller must pass an
            // existing file.
            FileInfo info = new FileInfo(sInputFile);
            long lFileSize = info.Length;
            // Integer division truncates: 2560 bytes shows "2 KB" and anything under 1024 bytes
            // shows "0 KB".
            lFileSize /= 1024; // KB

            return new PhotoFileListData.PhotoFileListItem()
            {
                FileFormat = sFileFormat.ToUpper(),
                FileSize = lFileSize.ToString() + " KB",
                FileDateLastChanged = info.LastWriteTime.ToShortDateString(),
                FileName = sPhotoName,
                FileLink = sInputFile,
                CreateTime = info.CreationTime,
                WriteTime = info.LastWriteTime,
                AccessTime = info.LastAccessTime,
                IsSelected = true,
            };
        }

        /// <summary>
        /// Appends the item to the detail list's collection and a matching thumbnail to
        /// imgViewPhoto. Because both lists grow together, an index means the same photo in each.
        /// Null items are ignored.
        /// </summary>
        public void AddItemToListViews(PhotoFileListData.PhotoFileListItem inputItem)
        {
            if (inputItem == null)
                return;

            (this.listViewPhoto.ItemsSource as ObservableCollection<PhotoFileListData.PhotoFileListItem>).Add(inputItem);

            ThumbContainer.ThumbView thumbView = new ThumbContainer.ThumbView(inputItem);
            this.imgViewPhoto.Items.Add(thumbView);
            // The thumbnail's loader starts asynchronously, so the thumbnail image can appear
            // after this method returns.
            thumbView.bgImageLoader.RunWorkerAsync();

            CountItems();
        }

        /// <summary>
        /// Removes the same index from both lists to keep them aligned. Negative indexes are
        /// ignored, and an index past the end throws from RemoveAt.
        /// </summary>
        private void DeleteItemFromListViews(int iItemIndex)
        {
            if (iItemIndex < 0)
                return;

            (this.listViewPhoto.ItemsSource as ObservableCollection<PhotoFileListData.PhotoFileListItem>).RemoveAt(iItemIndex);
            this.imgViewPhoto.Items.RemoveAt(iItemIndex);

            CountItems();
        }

        /// <summary>
        /// Writes the current photo count to this control's tab caption and to the counter in the
        /// main window's batch-processing control.
        /// </summary>
        private void CountItems()
        {
            if (this.listViewPhoto.Items.Count < 0)
                return;

            this.txtTabImageCount.Text = this.listViewPhoto.Items.Count.ToString();
            this.mainWindow.ucBatchProcessing.txt_NumPhotosAdded.Text = this.listViewPhoto.Items.Count.ToString();
        }

        /// <summary>
        /// Replaces the whole list with one chosen photo. The start folder is read from
        /// LastImagePath under HKEY_CURRENT_USER at the app key plus "\Photo", falling back to My
        /// Pictures when the value is absent, and sLastFileDir overrides it if that folder exists.
        /// </summary>
        public void btnOpenPhoto_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();

            fileDialog.Filter = TranslationManager.Instance.GetString("IDS_DLG_T0_OPEN_FILE_FILTER");

            fileDialog.Multiselect = false;
            fileDialog.InitialDirectory = Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\" + this.mainWindow.g_sAppRegKey + @"\Photo",
                                @"LastImagePath", Environment.GetFolderPath(Environment.SpecialFolder.MyPictures)) as string;

            if (sLastFileDir != null)
            {
                DirectoryInfo dirTest = new DirectoryInfo(sLastFileDir);
                if (dirTest.Exists)
                    fileDialog.InitialDirectory = sLastFileDir;
            }

            if (fileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;

            string fileName = fileDialog.FileName;

            // set registry for last opened image path
            Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\" + this.mainWindow.g_sAppRegKey + @"\Photo",
                                @"LastImagePath", System.IO.Path.GetDirectoryName(fileName), Microsoft.Win32.RegistryValueKind.String);

            PhotoFileListData.PhotoFileListItem newItem = this.GetPhotoItem(fileName);

            // The list is cleared before adding, so the new photo becomes the only item and can
            // then be selected.
            this.menuDeleteAll_Click(null, null);
            AddItemToListViews(newItem);

            this.listViewPhoto.SelectedItem = newItem;
        }

        /// <summary>
        /// Adds several photos to the current list. The folder of the first chosen file becomes
        /// sLastFileDir and is saved as LastFolderPath, not LastImagePath.
        /// </summary>
        public void btnAddPhotos_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();

            fileDialog.Filter = TranslationManager.Instance.GetString("IDS_DLG_T0_OPEN_FILE_FILTER");

            fileDialog.Multiselect = true;
            fileDialog.InitialDirectory = Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\" + this.mainWindow.g_sAppRegKey + @"\Photo",
                                @"LastImagePath", Environment.GetFolderPath(Environment.SpecialFolder.MyPictures)) as string;

            if (sLastFileDir != null)
            {
                DirectoryInfo dirTest = new DirectoryInfo(sLastFileDir);
                if (dirTest.Exists)
                    fileDialog.InitialDirectory = sLastFileDir;
            }

            if (fileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;

            FileInfo fileInfo = new FileInfo(fileDialog.FileNames[0]);
            sLastFileDir = fileInfo.DirectoryName;

            // set registry for last opened folder path
            Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\" + this.mainWindow.g_sAppRegKey + @"\Photo",
                                @"LastFolderPath", sLastFileDir, Microsoft.Win32.RegistryValueKind.String);

            addPhotos(fileDialog.FileNames);
        }

        /// <summary>
        /// Shows a progress window without buttons, owned by the main window, then adds every file
        /// whose extension appears in stdFileFilter.
        /// </summary>
        public void addPhotos(string[] filenames)
        {
            // show process message
            wndMessage message = null;
            try
            {
                message = new wndMessage(TranslationManager.Instance.GetString("IDS_MSG_T0_ADDFILESINPROGRESS"));
                message.HideButtons();
                message.Owner = mainWindow;
                message.Show();

                foreach (string f in filenames)
                {
                    // The extension test is a case-insensitive substring search: ".png" becomes
                    // ".PNG" and matches if the upper-cased filter text contains it. Files without
                    // an extension are skipped.
                    if (System.IO.Path.GetExtension(f).Length > 0 &&
                        this.stdFileFilter.ToUpperInvariant().Contains(System.IO.Path.GetExtension(f).ToUpperInvariant()))
                    {
                        PhotoFileListData.PhotoFileListItem selectedItem = GetPhotoItem(f);
                        AddItemToListViews(selectedItem);
                    }
                }
            }
            finally
            {
                message.Close();
            }
        }

        /// <summary>
        /// Adds every matching image in a chosen folder, including subfolders when checkSubFolder
        /// is checked. The chosen path is remembered in sLastFolderDir for the next browse.
        /// </summary>
        public void btnOpenFolder_Click(object sender, RoutedEventArgs e)
        {
            FolderBrowserDialog folderBrowser = new FolderBrowserDialog();

            if (Directory.Exists(this.sLastFolderDir))
            {
                folderBrowser.SelectedPath = this.sLastFolderDir;
            }

            if (folderBrowser.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return; 

            sLastFolderDir = folderBrowser.SelectedPath;
            string sFolder = folderBrowser.SelectedPath;

            // Takes the last character of the path and appends a backslash if it is not one
            // already.
            string sLastChar = sFolder.Remove(0, sFolder.Length - 1);
            if (sLastChar != "\\")
            {
                sFolder += "\\";
            }

            bool bSub = false;
            bSub = (bool)checkSubFolder.IsChecked;

            DirectoryInfo dirInfo = new DirectoryInfo(sFolder);

            if (!dirInfo.Exists)
            {
                return;
            }

            wndMessage message = new wndMessage(TranslationManager.Instance.GetString("IDS_MSG_T0_ADDFILESINPROGRESS"));
            message.HideButtons();
            message.Owner = mainWindow;
            message.Show();

            System.IO.FileInfo[] afiles = null;

            // add for sub

            if (bSub)
            {
                // If GetFiles throws, for example when a subfolder cannot be read, the error is
                // swallowed. afiles then stays null and nothing from the folder is added.
                try
                {
                    afiles = dirInfo.GetFiles("*.*", System.IO.SearchOption.AllDirectories);
                }
                catch
                {

                }
            }
            else
            {
                try
                {
                    afiles = dirInfo.GetFiles("*.*", System.IO.SearchOption.TopDirectoryOnly);
                }
                catch
                {

                }
            }

            if (afiles == null)
            {
                message.Close();
                return;
            }

            foreach (FileInfo afile in afiles)
            {
                // Unlike addPhotos, only the extension is lower-cased here and the filter text is
                // searched as it is, so the match depends on the case used in stdFileFilter.
                if (afile.Extension.Length > 0 && this.stdFileFilter.Contains(afile.Extension.ToLower()))
                {
                    PhotoFileListData.PhotoFileListItem newItem = this.GetPhotoItem(afile.FullName);
                    this.AddItemToListViews(newItem);
                }
            }

            // close message
            message.Close();
        }

    private void btnOpenCamera_Click(object sender, RoutedEventArgs e)
    {
        OpenWebCamera();
    }

    public void OpenCamera()
    {
    }

    /// <summary>
    /// Opens the camera window modally. ShowDialog returns true only when the dialog is accepted,
    /// and only then is the file path left in mainWindow.sCameraFile added to the list.
    /// </summary>
    public void OpenWebCamera()
    {
        wndCamera webCameraWindow = new wndCamera();

        if (webCameraWindow.ShowDialog() != true)
            return;

        PhotoFileListData.PhotoFileListItem newItem;

        if (mainWindow.sCameraFile != null)
        {
            newItem = GetPhotoItem(mainWindow.sCameraFile);
            AddItemToListViews(newItem);
        }
    }

    #endregion

    #region Open via command line

    /// <summary>
    /// Adds the file given on the command line and selects index 0. That is the new photo only when
    /// the list was empty beforehand. Errors from GetPhotoItem are not caught here; only the
    /// selection step is guarded.
    /// </summary>
    public void OpenCmdFile(string path)
    {
        PhotoFileListData.PhotoFileListItem newItem = GetPhotoItem(path);
        AddItemToListViews(newItem);
        // set index = 0
        try
        {
            if (!(this.listViewPhoto.Items.Count > 0))
                return; 
           
            this.listViewPhoto.SelectedIndex = 0;
        }
        catch
        {
        }
    }
    #endregion

    #region ListView & ImageView

    /// <summary>
    /// Shows the detail list and hides the thumbnail view. Both stay loaded, so switching views
    /// keeps the items and selection, and the tab caption is updated to match.
    /// </summary>
    private void btnShowListView_Click(object sender, RoutedEventArgs e)
    {
        this.listViewPhoto.Visibility = System.Windows.Visibility.Visible;
        this.imgViewPhoto.Visibility = System.Windows.Visibility.Hidden;
        this.txtTabList.Text = TranslationManager.Instance.GetString("IDS_DLG_T0_DETAIL_LIST");
    }

    /// <summary>
    /// Shows the thumbnail view in place of the detail list and updates the tab caption from the
    /// translation resources.
    /// </summary>
    private void btnShowImageView_Click(object sender, RoutedEventArgs e)
    {
        this.listViewPhoto.Visibility = System.Windows.Visibility.Hidden;
        this.imgViewPhoto.Visibility = System.Windows.Visibility.Visible;
        this.txtTabList.Text = TranslationManager.Instance.GetString("IDS_MNU_T0_VIEW_PHOTO_LIST");
    }

    private void listViewPhoto_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
    }

    #endregion
  }
}
