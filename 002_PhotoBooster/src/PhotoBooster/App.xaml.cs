/*
 * Starts the WPF application under a single-instance rule, makes Window1 the main window and shows
 * a splash screen at startup. Unhandled exceptions go to EMExceptionReporter from three places:
 * the catch in Main, the dispatcher handler and the AppDomain handler. Command-line arguments
 * reach Window1 in two ways: from this process on each activation, and from later launches through
 * SingleInstanceCallback, which runs on the UI thread.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using Ralbevel;
using Ralbevel.Exceptions;
using Ralbevel.InstanceManager;
using SuperEasySplash;

namespace PhotoBooster
{
    public partial class App : Application
    {
        [STAThreadAttribute]
        public static void Main(string[] args)
        {
            try
            {
                // If an exception escapes Run, it is reported here and Main then returns, which
                // ends the process.
                App app = new App();
                app.InitializeComponent();
                app.Run();
            }
            catch (System.Exception ex)
            {
                // every not handeled exception gets reported
                new EMExceptionReporter(ex);
            }
        }

        /// <summary>
        /// The language override runs before any element is created, so every FrameworkElement uses
        /// the current culture's language by default instead of WPF's en-US.
        /// </summary>
        public App()
            : base()
        {
            // Set language to the current culture
            FrameworkElement.LanguageProperty.OverrideMetadata(
              typeof(FrameworkElement),
              new FrameworkPropertyMetadata(
                  XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag)));

            // Exception Handling
            this.DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(OnApplicationException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnAppDomainException);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            new EMExceptionReporter(e.ExceptionObject as Exception);
        }

        private void OnApplicationException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // process exception
            new EMExceptionReporter(e.Exception);
            // Marking the exception handled keeps the application running after it has been
            // reported.
            e.Handled = true;
        }

        private void OnAppDomainException(object sender, UnhandledExceptionEventArgs e)
        {
            // process exception
            Exception ex = e.ExceptionObject as Exception;
            // ExceptionObject need not be an Exception, and any other object is not reported.
            if (ex != null)
            {
                new EMExceptionReporter(ex);
            }
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // The main window is set before the splash appears so OnActivated and the callback can
            // find it; it is not shown here.
            Application.Current.MainWindow = new Window1();
            try
            {
                splashScreen splashScreen = new splashScreen();
                splashScreen.Show();
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // Another copy with the same assembly name receives this process's arguments; this
            // copy then shuts down before base.OnStartup, so it opens no window.
            if (!ApplicationInstanceManager.CreateSingleInstance(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name, SingleInstanceCallback))
            {
                Shutdown();
                return;
            }

            base.OnStartup(e);
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            Window1 mainWindow = this.MainWindow as Window1;
            if (mainWindow == null)
                return;

            // OnActivated fires every time the application gains focus, so this process's own
            // arguments are appended again on each activation.
            mainWindow.ApendArgs(Environment.GetCommandLineArgs());
        }

        private void SingleInstanceCallback(object sender, InstanceCallbackEventArgs args)
        {
            if (args == null)
                return;

            // Since the callback won’t marshal calls across and application domains(building against .Net 4.0), we want
            // to process the callback on our main thread so it doesn’t cause trouble with objects queried from there.
            if (this.Dispatcher != null)
                this.Dispatcher.Invoke((Action<bool>)(x =>
                {
                    Window1 mainWindow = this.MainWindow as Window1;
                    if (mainWindow == null)
                        return;

                    // The arguments are appended before the window is activated.
                    mainWindow.ApendArgs(args.CommandLineArgs);
                    mainWindow.Activate(x);
                }), true);
        }
    }
}
