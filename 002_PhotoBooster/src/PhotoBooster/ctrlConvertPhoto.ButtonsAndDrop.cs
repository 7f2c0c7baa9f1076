/*
 * Handles the conversion control's user interactions: cancelling or closing a conversion, opening
 * the output folder, a press-and-hold compare of original against preview, a draggable split-view
 * slider, rotation buttons, caption font sizing, and dropping an image file. The split slider's
 * position is kept as a fraction of the image width in m_dGradientStopPosition. Dragging writes
 * it, and size changes read it back so the slider stays on the same spot of the image. Drag-over
 * and drop both test file extensions against stdFileFilter. Drop loads only the first matching
 * file.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Diagnostics;
using Microsoft.Win32;
using System.Windows.Controls;
using System.ComponentModel;

namespace PhotoBooster {
	public partial class ctrlConvertPhoto : UserControl {

        #region Button event handlers
        private void btnCancelConvert_Click( object sender, RoutedEventArgs e )
        {
            // Raises the cancel flag, hides the progress display and fades the batch-mode controls
            // back in.
            bConvertCanceled = true;
            this.showProgress( false );
			mainWindow.fadeInBatchMode(true);
        }

        private void btnOpenOutputPath_Click(object sender, RoutedEventArgs e)
        {
            // Hands the path text to Process.Start, which opens it through its associated shell
            // handler.
            Process.Start(this.TextboxConvertPath.Text);
        }

		private void btnConvertDone_Click(object sender, RoutedEventArgs e)
		{
			this.showProgress(false);
		}

		#region Thumbnail generator
		private void LoadThumbnails()
		{
		}

		private void bgThumbnail_DoWork(object sender, DoWorkEventArgs e)
		{
			// DoWork runs on the worker thread, so only the loading step of curThumb happens here.
			// Applying the result is left to RunWorkerCompleted below.
			this.curThumb.LoadThumb();
		}

		private void bgThumbnail_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			this.curThumb.SetThumb();
		}
		#endregion
		#endregion

		#region ToolbarEvents
		private void button_SaveFile_Click(object sender, RoutedEventArgs e)
		{
		}
		#endregion

		#region Compare ListItem Event
		private void grid_PreviewImgContainer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Skipped while m_bDefaultImageLoaded is set. Otherwise holding the button shows the
			// original copy and its label, and the mouse-up handler below swaps them back.
			if (!this.m_bDefaultImageLoaded)
			{
				txt_PreviewRight.Visibility = Visibility.Hidden;
				txt_OriginalRight.Visibility = Visibility.Visible;
				this.imgDualOriginal_Copy.Visibility = Visibility.Visible;
			}
		}

		private void grid_PreviewImgContainer_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (!this.m_bDefaultImageLoaded)
			{
				txt_OriginalRight.Visibility = Visibility.Hidden;
				txt_PreviewRight.Visibility = Visibility.Visible;
				this.imgDualOriginal_Copy.Visibility = Visibility.Hidden;
			}
		}
		#endregion

		#region Split View Panel Event
		private void button_SplitViewSlider_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				// Centres the slider on the cursor. For example, with a 20-wide button and the
				// cursor at X=150 in scrollSplitPreview, the left margin becomes 140.
				double nLeftMargin = 0 - (button_SplitViewSlider.ActualWidth / 2);

				nLeftMargin += e.GetPosition(scrollSplitPreview).X;

				Thickness thickness = button_SplitViewSlider.Margin;
				thickness.Left = nLeftMargin;
				button_SplitViewSlider.Margin = thickness;
			}
		}

		private void button_SplitViewSlider_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				double dMousePos = e.GetPosition(imgSplitPreview).X;
				double nLeftMargin = dMousePos;
				// Horizontal gap left of the centred image inside the scroll viewer. For example,
				// an 800-wide viewer holding a 600-wide image gives 100.
				double dPreviewLeftMargin = (scrollSplitPreview.ActualWidth - imgSplitPreview.ActualWidth) / 2;
				nLeftMargin = nLeftMargin - button_SplitViewSlider.ActualWidth / 2 + dPreviewLeftMargin;
				// Clamps the slider's centre to the image edges. With a 20-wide button, a gap of
				// 100 and a 600-wide image, the margin stays between 90 and 690, so a cursor at
				// image X=-30 gives 60, which is raised to 90.
				nLeftMargin = Math.Min((Math.Max(dPreviewLeftMargin - (button_SplitViewSlider.ActualWidth / 2), nLeftMargin)),
					dPreviewLeftMargin + (imgSplitPreview.ActualWidth - (button_SplitViewSlider.ActualWidth / 2)));

				Thickness thickness = button_SplitViewSlider.Margin;
				thickness.Left = nLeftMargin;
				button_SplitViewSlider.Margin = thickness;

				GradientStopCollection gradientStopCollection = new GradientStopCollection();
				// Cursor position as a fraction of image width, kept within 0 to 0.999. For
				// example, X=150 on a 600-wide image gives 0.25.
				this.m_dGradientStopPosition = Math.Min(Math.Max(0, dMousePos / imgSplitPreview.ActualWidth), 0.999);
				gradientStopCollection.Add(new GradientStop(Colors.Transparent, 0));
				gradientStopCollection.Add(new GradientStop(Colors.White, 1));
				// Two stops at the same offset make a hard edge on a horizontal mask. The preview
				// is hidden left of the slider and shown to its right.
				gradientStopCollection.Add(new GradientStop(Colors.Transparent, m_dGradientStopPosition));
				gradientStopCollection.Add(new GradientStop(Colors.White, m_dGradientStopPosition));
				LinearGradientBrush linearGradientBrush = new LinearGradientBrush(gradientStopCollection, 0);
				this.scrollSplitPreview.OpacityMask = linearGradientBrush;
			}
		}

		private void imgSplitPreview_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			movePreviewSliderToBorder();
		}

		private void gridSplitView_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			movePreviewSliderToBorder();
		}

		private void movePreviewSliderToBorder()
		{
			// Rebuilds the pixel position from the stored fraction and applies the same centring
			// and clamping as the drag handler. For example, 0.25 on an image resized to 400 wide
			// gives 100 before the offset.
			double nLeftMargin = m_dGradientStopPosition * imgSplitPreview.ActualWidth;
			double dPreviewLeftMargin = (scrollSplitPreview.ActualWidth - imgSplitPreview.ActualWidth) / 2;
			nLeftMargin = nLeftMargin - button_SplitViewSlider.ActualWidth / 2 + dPreviewLeftMargin;
			nLeftMargin = Math.Min((Math.Max(dPreviewLeftMargin - (button_SplitViewSlider.ActualWidth / 2), nLeftMargin)),
				dPreviewLeftMargin + (imgSplitPreview.ActualWidth - (button_SplitViewSlider.ActualWidth / 2)));

			Thickness thickness = button_SplitViewSlider.Margin;
			thickness.Left = nLeftMargin;
			button_SplitViewSlider.Margin = thickness;
		}

		#endregion

		#region Image editing
		private void btn_RotateRight_Click(object sender, RoutedEventArgs e)
		{
			// Forwards to the edit handler with null sender and arguments.
			btnEditRotateRight_Click(null, null);
		}

		private void btn_RotateLeft_Click(object sender, RoutedEventArgs e)
		{
			btnEditRotateLeft_Click(null, null);
		}

		private void imgSplitOriginal_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// For example, with a 60-wide label, widths under 180 set size 13 and widths over 300
			// set 22. Between the two limits the current size is kept.
			if (imgSplitOriginal.ActualWidth < txt_Original.ActualWidth * 3)
			{
				txt_Original.FontSize = 13;
				txt_Preview.FontSize = 13;
			}
			else if (imgSplitOriginal.ActualWidth > txt_Original.ActualWidth * 5)
			{
				txt_Original.FontSize = 22;
				txt_Preview.FontSize = 22;
			}
		}
		#endregion

		private void LayoutRoot_DragOver(object sender, DragEventArgs e)
		{
			bool bDragable = false;
			if (e.Data.GetDataPresent(DataFormats.FileDrop, true) == true)
			{
				string[] fileNames = e.Data.GetData(DataFormats.FileDrop, true) as string[];
				foreach (string fileName in fileNames)
				{
					// The drag is allowed as soon as one existing file has an extension found,
					// case-insensitively, in the filter text.
					if (File.Exists(fileName) && System.IO.Path.GetExtension(fileName).Length > 0 && stdFileFilter.ToUpperInvariant().Contains(System.IO.Path.GetExtension(fileName).ToUpperInvariant()))
					{
						bDragable = true;
						break;
					}
				}
			}
			else
				bDragable = false;

			//Drag and drop effects and indicator
			if (!bDragable)
			{
				// Declaring no effect and marking the event handled makes the cursor show that
				// dropping is refused.
				e.Effects = DragDropEffects.None;
				e.Handled = true;
			}
		}

		private void LayoutRoot_Drop(object sender, DragEventArgs e)
		{
			string[] fileNames = e.Data.GetData(DataFormats.FileDrop, true) as string[];
			foreach (string fileName in fileNames)
			{
				// Only the first file with a matching extension is used, and the loop ends after
				// it.
				if (System.IO.Path.GetExtension(fileName).Length > 0 && stdFileFilter.ToUpperInvariant().Contains(System.IO.Path.GetExtension(fileName).ToUpperInvariant()))
				{
					// Stores that file's folder under the app's registry key as LastImagePath.
					Registry.SetValue(@"HKEY_CURRENT_USER\" + mainWindow.g_sAppRegKey + "\\Photo", "LastImagePath", Path.GetDirectoryName(fileName), RegistryValueKind.String);
					// Builds the item before the list is cleared. The item is then added and
					// selected as the only entry.
					PhotoFileListData.PhotoFileListItem photoItem = GetPhotoItem(fileName);
                    this.menuDeleteAll_Click(null, null);
					AddItemToListViews(photoItem);
                    this.listViewPhoto.SelectedItem = photoItem;
					break;
				}
			}
		}
	}
}
