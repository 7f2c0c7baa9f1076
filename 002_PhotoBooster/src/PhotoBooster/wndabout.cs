#region Using Directives

using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Reflection;

#endregion Using Directives

namespace PhotoBooster
{    
    #region wndabout.xaml

    public partial class wndAbout : System.Windows.Window
    {
        string ProductVersion = "";
        Window1 mainWindow = null;

        #region wndAbout()
        public wndAbout()
        {
            InitializeComponent();

            // The main window must be a Window1, because its install version is read a few steps
            // later.
            mainWindow = Application.Current.MainWindow as Window1;

            // The assembly must declare an AssemblyTrademark attribute, since its Trademark text
            // is read straight away.
            var trademarkAttribute = Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyTrademarkAttribute)) as AssemblyTrademarkAttribute;
            txtLink.Text = trademarkAttribute.Trademark;

            var titleAttribute = Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyTitleAttribute)) as AssemblyTitleAttribute;
            txtProduct.Text = titleAttribute.Title;

            // take the library version as default
            txtVersionNr.Text = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // A non-empty install version overrides the assembly version set just above.
            if (!string.IsNullOrEmpty(mainWindow.sAPPINSTALL_VERSION))
            {
                txtVersionNr.Text = mainWindow.sAPPINSTALL_VERSION;   
            }

            var copyrightAttribute = Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyCopyrightAttribute)) as AssemblyCopyrightAttribute;
            txtCopyright.Text = copyrightAttribute.Copyright;
                
        }
        #endregion

        #region SetProductVersion()
        public void SetProductVersion(string sProductVersion)
        {
            // The argument must not be null. An empty string puts back the assembly version, such
            // as 1.0.0.0.
            if (sProductVersion.Length > 0)
            {
                txtVersionNr.Text = sProductVersion;
            }
            else
            {
                txtVersionNr.Text = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }                        
        }
        #endregion

        #region Window_MouseLeftButtonDown() set window dragable on mouse down on main window
        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws when the left button is no longer pressed, and that exception is
                // ignored here.
                this.DragMove();
            }
            catch (Exception) { }
        }
        #endregion

        #region btnClose_Click()
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        #endregion

        #region btnOK_Click()
        private void btnAboutOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
        #endregion

        #region txtLink_MouseLeftButtonDown()
        private void txtLink_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            GoToWebPage(txtLink.Text);
        }
        #endregion

        #region GoToWebPage()
        private void GoToWebPage(string WebUrl)
        {
            // The link text is used as the process file name. Any failure to start it is
            // swallowed, so the dialog stays open.
            Process myProcess = new Process();
            myProcess.StartInfo.FileName = WebUrl;
            try
            {
                myProcess.Start();
            }catch(Exception) { }
        }
        #endregion
    }
  #endregion
} // namespace
