using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Threading;
using System.Windows.Threading;
using System.ComponentModel;

namespace SuperEasySplash
{
    /// <summary>
    /// Interaction logic for splashScreen.xaml
    /// </summary>
    /// 
    public partial class splashScreen : Window
    {
        private static int nFrameCount = 28; //this should be equal to the number of PNG frames

        private int nFrame;

        private DispatcherTimer dt;

        public splashScreen()
        {
            InitializeComponent();
        }

        private void dt_Tick(object sender, EventArgs e)
        {
            // The check runs before the increment, so frame 28 stays on screen for one more tick
            // before the fade-out.
            if (nFrame >= nFrameCount)
            {
                // Stopping first keeps later ticks from starting the storyboard again and adding
                // more Completed handlers.
                dt.Stop();

                Storyboard sb = (Storyboard)FindResource("fadeInImage");
                sb.Completed += new EventHandler(StoryboardEnd_Callback);
                sb.Begin(this);
            }
            else
            {
                nFrame++;
            
                System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
                string ImageName;
                // D2 pads to two digits, so frame 5 loads "SuperEasySplash.PNG.ses_05.png".
                ImageName = String.Format("SuperEasySplash.PNG.ses_{0}.png", nFrame.ToString("D2")); //example: "SuperEasySplash.PNG.ses_01.png"
                System.IO.Stream s = a.GetManifestResourceStream(ImageName);
                BitmapImage bi = new BitmapImage();
                bi.BeginInit();
                bi.StreamSource = s;
                bi.EndInit();

                OverlayImage.Source = bi;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            dt = new DispatcherTimer();
            // With 28 frames this plays for about 1.4 seconds.
            dt.Interval = new TimeSpan(0, 0, 0, 0, 50); //50ms interval = 20fps
            dt.Tick += new EventHandler(dt_Tick);
            dt.Start();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // The main window is shown through a queued call, after the closing handling has
            // finished. A window closed before the last frame stops its frame timer here.
            base.OnClosing(e);
            if (dt != null)
                dt.Stop();
            // show the main application window
            this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new System.Threading.ThreadStart(
                () =>
                {
                    Application.Current.MainWindow.Show();
                }
            ));
        }

        private void StoryboardEnd_Callback(object sender, EventArgs e)
        {
            // closing ourselves since we know we have nothing to shut down
            this.Close();
        } 
    }
}
