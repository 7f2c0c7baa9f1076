/*
 * Shows one photo list item as a checkbox, a file name label and a thumbnail 160 pixels wide. The
 * checkbox and the item's IsSelected are kept in step both ways: by the Checked and Unchecked
 * handlers, and by the item's PropertyChanged event. LoadThumb decodes and freezes the bitmap, and
 * SetThumb then places it in the image control. The background worker does the same decode off the
 * UI thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Timers;
using System.Windows.Threading;
using System.ComponentModel;

using PhotoBooster;
using System.Windows.Media.Imaging;

namespace ThumbContainer
{
	public partial class ThumbView : UserControl
	{
		private PhotoFileListData.PhotoFileListItem curPhotoItem;
		private BitmapImage biCurPreview = new BitmapImage();
		private string curBitmapPath = null;
		public BackgroundWorker bgImageLoader = null;

		public bool bThumbLoaded = false;

		public ThumbView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Only this constructor sets the item and the worker; after the parameterless one,
		/// curPhotoItem stays null, which the check handlers guard against.
		/// </summary>
		public ThumbView(PhotoFileListData.PhotoFileListItem PhotoItem)
		{
			InitializeComponent();

			curPhotoItem = PhotoItem;
			MovieCheck.IsChecked = curPhotoItem.IsSelected;

			bgImageLoader = new BackgroundWorker();
			bgImageLoader.DoWork += new DoWorkEventHandler(bgImageLoader_DoWork);
			bgImageLoader.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgImageLoader_RunWorkerCompleted);

			MovieLabel.Text = PhotoItem.FileName;
			curBitmapPath = PhotoItem.FileLink;

			curPhotoItem.PropertyChanged += new PropertyChangedEventHandler(ThumbView_PropertyChanged);


		}

		/// <summary>
		/// Runs at most once because bThumbLoaded is set on both paths. A file that cannot be read
		/// gets the built-in no-preview image and is never retried.
		/// </summary>
		public void LoadThumb()
		{
			if (bThumbLoaded) return;


			BitmapImage imageThumb;

			try
			{
				imageThumb = new BitmapImage();
				imageThumb.BeginInit();
				imageThumb.DecodePixelWidth = 160;
				imageThumb.UriSource = new Uri(curBitmapPath);
				imageThumb.EndInit();
				// Freezing lets a bitmap built on one thread be shown from another.
				imageThumb.Freeze();
				biCurPreview = imageThumb;
				bThumbLoaded = true;
			}
			catch 
			{
				imageThumb = new BitmapImage();
				imageThumb.BeginInit();
				imageThumb.DecodePixelWidth = 160;
				imageThumb.UriSource = new Uri("pack://application:,,,/Images/Main/no_preview.png");
				imageThumb.EndInit();
				imageThumb.Freeze();
				biCurPreview = imageThumb;
				bThumbLoaded = true;

			}

		}

		/// <summary>
		/// Only shows what LoadThumb or the worker last stored; before that, biCurPreview is an
		/// empty BitmapImage.
		/// </summary>
		public void SetThumb()
		{
			try
			{
				MovieThumb.Source = biCurPreview;
			}
			catch { }
		}

		/// <summary>
		/// Has no catch, so a failed decode reaches the completion handler through e.Error and
		/// leaves the earlier preview in place.
		/// </summary>
		private void bgImageLoader_DoWork(object sender, DoWorkEventArgs e)
		{
			BitmapImage imageThumb = new BitmapImage();
			imageThumb.BeginInit();
			imageThumb.DecodePixelWidth = 160;
			imageThumb.UriSource = new Uri(curBitmapPath);
			imageThumb.EndInit();
			imageThumb.Freeze();
			biCurPreview = imageThumb;
		}

		private void bgImageLoader_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			MovieThumb.Source = biCurPreview;
		}



		void ThumbView_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only IsSelected changes are mirrored to the checkbox.
			if (e.PropertyName != "IsSelected") return;
			MovieCheck.IsChecked = curPhotoItem.IsSelected;
		}

		private void MovieCheck_Checked(object sender, System.Windows.RoutedEventArgs e)
		{
			if (curPhotoItem == null) return;

			try
			{
				curPhotoItem.IsSelected = true;
			}
			catch { }
		}

		private void MovieCheck_Unchecked(object sender, System.Windows.RoutedEventArgs e)
		{
			if (curPhotoItem == null) return;

			try
			{
				curPhotoItem.IsSelected = false;
			}
			catch { }

		}

	}
}
