/*
 * An update dialog. One constructor opens straight into the download offer. The other chooses the
 * message and buttons from the UpdateState passed in, and treats zero remaining days as no
 * connection. Download fetches m_sUpdateUrl asynchronously into m_sTempUpdatePath and reports
 * progress to the progress bar. A successful finish sets DialogResult to true, so the caller can
 * use the file. On an error the message is shown and the download button is enabled again for a
 * retry. Cancel sets bCanceled first so the completion callback does nothing.
 */
#region Using Directives

using Microsoft.Win32;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Markup;
using System.Windows.Interop;
using System.Net;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Windows.Input;
using Ralbevel.Localization;

#endregion Using Directives

namespace PhotoBooster
{
  /// <summary>
  /// Description for wndUpdate.
  /// </summary>
  public partial class wndUpdate : System.Windows.Window
  {
    string m_sUpdateUrl;
    WebClient downloadClient = null;
    /// <summary>
    /// This is public so the caller can find the downloaded file after a true DialogResult. Every
    /// download writes to this same file name.
    /// </summary>
    public string m_sTempUpdatePath = System.IO.Path.GetTempPath() + "iConvertUpdate.exe";
    /// <summary>
    /// The completion callback reads this flag, which is set by Cancel.
    /// </summary>
    bool bCanceled = false;

    #region wndUpdate() constructor
    public wndUpdate(string sUpdateUrl, int nRemainingUpdateDays)
    {
      InitializeComponent();
      txtUpdateDays.Text = nRemainingUpdateDays.ToString();
      m_sUpdateUrl = sUpdateUrl;
      txtUpdateInfo.Text = TranslationManager.Instance.GetString("IDS_DLG_T0_UPDATE_AVAILABLE");   
      btnOK.Visibility = System.Windows.Visibility.Collapsed;
      btnDownload.Visibility = System.Windows.Visibility.Visible;
      stackUpdateDays.Visibility = System.Windows.Visibility.Hidden;
    }
    #endregion

    #region wndUpdate() constructor
    public wndUpdate(string sUpdateUrl, int nRemainingUpdateDays, Window1.UpdateState updateState)
    {
      InitializeComponent();
      stackUpdateDays.Visibility = System.Windows.Visibility.Hidden;
      txtUpdateInfo.Text = TranslationManager.Instance.GetString("IDS_DLG_T0_CONNECT_TO_UPDATE_SERVER");
      txtUpdateDays.Text = nRemainingUpdateDays.ToString();

      // Zero remaining days shows the no-connection message whatever the update state is.
      if (nRemainingUpdateDays != 0)
      {
        // A state not matched here keeps the connecting message and the button visibility set in
        // XAML.
        switch (updateState)
        {
          case Window1.UpdateState.NoVersionFound:
            txtUpdateInfo.Text = TranslationManager.Instance.GetString("IDS_MSG_T0_NO_CONNECTION_TO_UPDATESERVER");
            btnOK.Visibility = System.Windows.Visibility.Visible;
            btnDownload.Visibility = System.Windows.Visibility.Collapsed;
            btnCancel.Visibility = System.Windows.Visibility.Collapsed;
            break;

          case Window1.UpdateState.NoNewVersionFound:
            txtUpdateInfo.Text = TranslationManager.Instance.GetString("IDS_DLG_T0_NO_UPDATE_AVAILABLE");
            btnOK.Visibility = System.Windows.Visibility.Visible;
            btnDownload.Visibility = System.Windows.Visibility.Collapsed;
            btnCancel.Visibility = System.Windows.Visibility.Collapsed;
            break;

          case Window1.UpdateState.NewVersionFound:
            // The URL is stored only when a new version exists, since that is the only state that
            // shows the download button.
            m_sUpdateUrl = sUpdateUrl;
            txtUpdateInfo.Text = TranslationManager.Instance.GetString("IDS_DLG_T0_UPDATE_AVAILABLE");
            btnOK.Visibility = System.Windows.Visibility.Collapsed;
            btnDownload.Visibility = System.Windows.Visibility.Visible;
            btnCancel.Visibility = System.Windows.Visibility.Visible;
            break;
        }

      }
      else
      {
        txtUpdateInfo.Text = TranslationManager.Instance.GetString("IDS_MSG_T0_NO_CONNECTION_TO_UPDATESERVER");
        btnOK.Visibility = System.Windows.Visibility.Visible;
        btnDownload.Visibility = System.Windows.Visibility.Collapsed;
        btnCancel.Visibility = System.Windows.Visibility.Collapsed;
      }
    }
    #endregion

    #region Window_MouseLeftButtonDown() set window dragable on mouse down on main window
    private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      this.DragMove();
    }
    #endregion

    #region btnOK_Click()
    private void btnOK_Click(object sender, RoutedEventArgs e)
    {
      DialogResult = false;
    }
    #endregion

    #region btnCancel_Click()
    private void btnCancel_Click(object sender, RoutedEventArgs e)
    {
      // The flag is set before CancelAsync. The cancelled completion event would otherwise set
      // DialogResult on a window that is already closing.
      bCanceled = true;
      if (downloadClient != null)
      {
        try
        {
          downloadClient.CancelAsync();
        }
        catch { }
      }
      DialogResult = false;
    }
    #endregion

    #region btnDownload_Click()
    private void btnDownload_Click(object sender, RoutedEventArgs e)
    {
      txtUpdateInfo.Text = TranslationManager.Instance.GetString("IDS_DLG_T0_DOWNLOADING_UPDATE");
      // A null or malformed update URL throws here, before the client is created.
      Uri updateUriNew = new Uri(m_sUpdateUrl);
      downloadClient = new WebClient();
      progDownload.Visibility = System.Windows.Visibility.Visible;
      progDownload.Value = 0;
      // Both handlers are attached before the download starts, so no progress or completion event
      // is missed.
      downloadClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(updateProductProgressCallback);
      downloadClient.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(updateProductDownloadCompletedCallback);
      downloadClient.DownloadFileAsync(updateUriNew, m_sTempUpdatePath);
      // Download is disabled while running because a WebClient cannot run two operations at once.
      btnDownload.IsEnabled = false;
    }
    #endregion

    #region btnClose_Click()
    private void btnClose_Click(object sender, RoutedEventArgs e)
    {
      DialogResult = false;
    }
    #endregion

    #region Install Update

    #region updateProductProgressCallback()
    private void updateProductProgressCallback(object sender, System.Net.DownloadProgressChangedEventArgs e)
    {
      // The progress bar is updated directly on the UI thread. From any other thread the same call
      // is posted to its dispatcher with the same arguments.
      if (progDownload.CheckAccess())
      {
        progDownload.Value = e.ProgressPercentage;
      }
      else
      {
        progDownload.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Net.DownloadProgressChangedEventHandler(this.updateProductProgressCallback), sender, e);
      }
    }
    #endregion

    #region updateProductDownloadCompletedCallback()
    private void updateProductDownloadCompletedCallback(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
    {
      // After a cancel the dialog is already closing, so nothing else is done.
      if (bCanceled) return;
      btnDownload.IsEnabled = true;      
      // On a failure the dialog stays open and shows the no-connection message.
      if (e.Error != null)
      {
        txtUpdateInfo.Text = TranslationManager.Instance.GetString("IDS_MSG_T0_NO_CONNECTION_TO_UPDATESERVER");
        return;
      }
      DialogResult = true;      
    }
    #endregion

    #endregion
  }
} // namespace
