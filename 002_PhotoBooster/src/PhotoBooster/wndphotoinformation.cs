/*
 * A dialog that shows one photo list item. Its preview image is loaded from the item's FileLink,
 * and the packaged no-preview image is used if that fails. Its metadata strings are copied as they
 * are into text blocks. The open-folder button starts Explorer on the directory part of the shown
 * source path.
 */
#region Using Directives

using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Markup;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Windows.Input;

#endregion Using Directives

namespace PhotoBooster
{
  /// <summary>
  /// Description for wndPhotoInformation.
  /// </summary>
  public partial class wndPhotoInformation : System.Windows.Window
  {
    public wndPhotoInformation(PhotoFileListData.PhotoFileListItem pitem)
    {
      InitializeComponent();

      // A malformed link or an image error thrown while loading falls back to the bundled
      // placeholder image.
      try
      {
        BitmapImage bi = new BitmapImage(new Uri(pitem.FileLink));
        imgCover.Source = bi;        
      }
      catch
      {
        BitmapImage bi = new BitmapImage(new Uri("pack://application:,,,/Images/Main/no_preview.png"));
        imgCover.Source = bi;
      }
      

      txtInfoTitle.Text = pitem.FileName;
      txtInfoFormat.Text = pitem.FileFormat;
      txtInfoResolution.Text = pitem.FileResolution;
      txtInfoFilesize.Text = pitem.FileSize;
      txtInfoCaptureDate.Text = pitem.FileCaptureDate;
      txtInfoLastModified.Text = pitem.FileDateLastChanged;
      txtInfoCamera.Text = pitem.FileCamera;
      txtInfoLatitude.Text = pitem.FileGpsLatitude;
      txtInfoLongitude.Text = pitem.FileGpsLongitude;
      // The source path is kept in a text block so the open-folder button can get the directory
      // from it.
      txtSourcePath.Text = pitem.FileLink;

      
    }

    #region btnClose_Click()
    private void btnClose_Click(object sender, RoutedEventArgs e)
    {
      DialogResult = false;
    }
    #endregion

    #region Window_MouseLeftButtonDown() set window dragable on mouse down on main window
    private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
        this.DragMove();
    }
    #endregion

    #region btnCancel_Click()
    private void btnCancel_Click(object sender, RoutedEventArgs e)
    {
      DialogResult = false;
    }
    #endregion

    #region btnOpenFolder_Click()
    private void btnOpenFolder_Click(object sender, RoutedEventArgs e)
    {
      // The path is cut at its last backslash, so C:\Photos\a.jpg becomes C:\Photos. It is quoted
      // so folders with spaces still open. The path must contain a backslash.
      Process.Start("explorer", "\"" + txtSourcePath.Text.Remove(txtSourcePath.Text.LastIndexOf("\\")) + "\"");
    }
    #endregion
  }
} // namespace
