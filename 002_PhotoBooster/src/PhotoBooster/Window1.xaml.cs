/*
 * Main application window: it wires up the photo converter, settings and batch controls, the
 * custom title bar and the main menu. The constructor reads an optional file from the command
 * line, builds the per-user registry key from the assembly's company and title, and finds the
 * installed version. Window_Loaded then restores control state, starts the fade storyboards and,
 * when the fadeOutMain storyboard completes, initializes AshInet2Api. It may also run an automatic
 * update check. Most menu handlers forward to ucConvertPhoto and swallow exceptions. The header
 * logo opens the Win32 system menu and posts the chosen command back to the window.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using Ralbevel.Localization;
using Brivelin.PrilaZo.Win32;
using System.Windows.Interop;

namespace PhotoBooster
{
	/// <summary>
	/// Interaction logic for Window1.xaml
	/// </summary>
	public partial class Window1 : Window
	{

		#region Move Screen from Edge
		//imports for move screen from edge
		[DllImport("user32.dll")]
		static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

		[DllImport("user32.dll")]
		static extern bool InsertMenu(IntPtr hMenu, int wPosition, int wFlags, int wIDNewItem, string lpNewItem);

		[DllImport("user32.dll")]
		static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

		[DllImport("user32.dll")]
		static extern uint TrackPopupMenuEx(IntPtr hMenu, uint uFlags, int x, int y, IntPtr hWnd, IntPtr tpmParams);

		[DllImport("user32.dll")]
		static extern bool PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", SetLastError = true)]
		static extern int GetWindowLong(IntPtr hWnd, int nIndex);

		[DllImport("user32.dll")]
		static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

		const int GWL_STYLE = -16;
		const int WS_SYSMENU = 0x00080000;
		public const int WM_SYSCOMMAND = 0x0112;
		public const int WM_CLOSE = 0x0010;
		public const uint TPM_RETURNCMD = 0x0100;
		const uint MF_INSERT = 0x00000000;
		const uint MF_CHANGE = 0x00000080;
		const uint MF_APPEND = 0x00000100;
		const uint MF_DELETE = 0x00000200;
		const uint MF_REMOVE = 0x00001000;
		const uint MF_BYCOMMAND = 0x00000000;
		const uint MF_BYPOSITION = 0x00000400;
		const uint MF_SEPARATOR = 0x00000800;
		const uint MF_ENABLED = 0x00000000;
		const uint MF_GRAYED = 0x00000001;
		const uint MF_DISABLED = 0x00000002;
		const uint MF_UNCHECKED = 0x00000000;
		const uint MF_CHECKED = 0x00000008;
		const uint MF_USECHECKBITMAPS = 0x00000200;
		const uint MF_STRING = 0x00000000;
		const uint MF_BITMAP = 0x00000004;
		const uint MF_OWNERDRAW = 0x00000100;
		const uint MF_POPUP = 0x00000010;
		const uint MF_MENUBARBREAK = 0x00000020;
		const uint MF_MENUBREAK = 0x00000040;
		const uint SC_SIZE = 0xF000;
		const uint SC_MOVE = 0xF010;
		const uint SC_MINIMIZE = 0xF020;
		const uint SC_MAXIMIZE = 0xF030;
		const uint SC_NEXTWINDOW = 0xF040;
		const uint SC_PREVWINDOW = 0xF050;
		const uint SC_CLOSE = 0xF060;
		const uint SC_RESTORE = 0xF120;
		const int WM_SHOWWINDOW = 0x00000018;
		#endregion

		/// <summary>
		/// Filled in the constructor from the assembly attributes. g_sAppRegKey is relative to
		/// HKEY_CURRENT_USER: for company C and title T it is "Software\C\T".
		/// </summary>
		public string g_sAppTitle;
		public string g_sAppCompany;
		public string g_sAppRegKey;

		/// <summary>
		/// Tracks the last state that was not Minimized. Window_LayoutUpdated writes it and
		/// Activate reads it.
		/// </summary>
		public WindowState PreviousWindowState { get; private set; }
		private string m_sUpdateUrl = null;
		public enum                         UpdateState
		{
			NoVersionFound,
			NoNewVersionFound,
			NewVersionFound
		};

		/// <summary>
		/// Reset on every CheckForUpdate call and passed to wndUpdate so the dialog can tell "no
		/// version info" from "up to date" and "new version".
		/// </summary>
		UpdateState                         m_eUpdateState = UpdateState.NoVersionFound;
		int                                 m_iRemainingUpdateDays = -1;
		/// <summary>
		/// Set by the Update menu item so CheckForUpdate shows its dialog even when no new version
		/// was found.
		/// </summary>
		bool                                m_bManualUpdate = false;
		bool                                m_bUpdateAvailable = false;

		/// <summary>
		/// Installed version string. It comes from the registry value InstallVersion, or the
		/// assembly version when that value is missing or empty.
		/// </summary>
		public string                       sAPPINSTALL_VERSION = "";

		/// <summary>
		/// Path of a photo given as the first command-line argument. It is set only when the file
		/// exists and has an accepted extension, and Window_Loaded opens it.
		/// </summary>
		string								cmdInputFile = null;
		public string						sCameraFile = null;
		public bool							m_bClosing = false;
		/// <summary>
		/// Reads the HWND on each access. It is IntPtr.Zero until WPF has created the window's
		/// native handle, so it is only useful from Loaded onward.
		/// </summary>
		public System.IntPtr				Handle { get { return new WindowInteropHelper(this).Handle; } }

		public Window1()
		{

			InitializeComponent();
			Loaded += new RoutedEventHandler(Window1_AddSystemMenu);
			StateChanged += new EventHandler(Window1_StateChanged);

			// load file from commandline
			int nArgs = Environment.GetCommandLineArgs().Length;
			if (nArgs > 1)
			{
				try
				{
					string sInputfile = Environment.GetCommandLineArgs()[1];
					FileInfo fi = new FileInfo(sInputfile);
					if (fi.Exists)
					{
						// Extension includes the dot and is lowercased, so "photo.JPG" is tested
						// as ".jpg" against ucConvertPhoto.stdFileFilter. An exception from a
						// malformed path goes to the empty catch and leaves cmdInputFile null.
						if (fi.Extension.Length > 0 && this.ucConvertPhoto.stdFileFilter.Contains(fi.Extension.ToLower()))
						{
							cmdInputFile = sInputfile;
						}
					}
				}
				catch
				{

				}
			}

			// GENERAL APP INFO
			AssemblyTitleAttribute titleAttr = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyTitleAttribute));
			g_sAppTitle = titleAttr.Title;

			AssemblyCompanyAttribute companyAttr = (AssemblyCompanyAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyCompanyAttribute));
			g_sAppCompany = companyAttr.Company;

			g_sAppRegKey = "Software\\" + g_sAppCompany + "\\" + g_sAppTitle;

			// Title
			Title = g_sAppTitle;

			// offline currently installed version
			Microsoft.Win32.RegistryKey rkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(g_sAppRegKey);
			if (rkey != null)
			{
				// The key may exist without this value, and then the assembly version fallback
				// below applies.
				Object sinv = rkey.GetValue("InstallVersion");
				if (sinv != null)
				{
					sAPPINSTALL_VERSION = sinv.ToString();
				}
				rkey.Close();
			}

			if (string.IsNullOrEmpty(sAPPINSTALL_VERSION))
			{
				sAPPINSTALL_VERSION = Assembly.GetExecutingAssembly().GetName().Version.ToString();
			}

			// hook language changed event			
			TranslationManager.Instance.LanguageChanged += new EventHandler(Instance_LanguageChanged);
		}



		/// <summary>
		/// Runs when the garbage collector finalizes the window, not when it closes. The close path
		/// calls ainet_Shutdown from Window_Closing.
		/// </summary>
		~Window1()
		{
			Brivelin.PrilaZo.Win32.AshInet2Api.ainet_Destroy();
		}

		private void Window1_AddSystemMenu(object sender, RoutedEventArgs e)
		{
			// ORs WS_SYSMENU into the current style bits and keeps the others, so the system menu
			// used by headerLogo_MouseLeftButtonDown is available. It runs on Loaded because the
			// HWND does not exist yet in the constructor.
			SetWindowLong(Handle, GWL_STYLE, GetWindowLong(Handle, GWL_STYLE) | WS_SYSMENU);
		}

		/// <summary>
		/// Subscribed to fadeOutMain.Completed in Window_Loaded. If Initialize fails, the app shuts
		/// down with exit code WM_CLOSE (16). Otherwise the MyPelmerel, Settings and Help entries
		/// are added to MenuEntryControlStack in that order, and a failed StartAllChecks also shuts
		/// the app down.
		/// </summary>
		private void InitializeINET_API(object sender, EventArgs e)
		{
			// CultureInfo-style name such as "en-US", passed to the API together with the window
			// handle.
			string language = TranslationManager.Instance.CurrentLanguage.Name.ToString();
			if (!AshInet2Api.Initialize(Handle, language))
				Application.Current.Shutdown(WM_CLOSE);
			else
			{
				AshInet2Api.AddMenuItems(ref MenuEntryControlStack, AshInet2Api.AinetMenuType.MyPelmerel);
				AshInet2Api.AddMenuItems(ref MenuEntryControlStack, AshInet2Api.AinetMenuType.Settings);
				AshInet2Api.AddMenuItems(ref MenuEntryControlStack, AshInet2Api.AinetMenuType.Help);

				// start all checks
				if (!AshInet2Api.StartAllChecks())
					Application.Current.Shutdown(WM_CLOSE);
			}
		}

		private void InitializeINET_API(object sender, RoutedEventArgs e)
		{
			string language = TranslationManager.Instance.CurrentLanguage.Name.ToString();
			if (!AshInet2Api.Initialize(Handle, language))
				Application.Current.Shutdown(WM_CLOSE);
			else
			{
				ContextMenu pMyAshamooMenu = AshInet2Api.GetMenu(AshInet2Api.AinetMenuType.MyPelmerel);
				ContextMenu pSettingsMenu = AshInet2Api.GetMenu(AshInet2Api.AinetMenuType.Settings);
				ContextMenu pHelpMenu = AshInet2Api.GetMenu(AshInet2Api.AinetMenuType.Help);
			}
		}

		private void Window_LayoutUpdated(object sender, EventArgs e)
		{
			// Sampled on every layout pass so Activate can choose between restoring to Normal and
			// to Maximized. A minimized window keeps the state it had before.
			if (this.WindowState != WindowState.Minimized)
				PreviousWindowState = this.WindowState;
		}

		private void Window1_StateChanged(object sender, EventArgs e)
		{
			// Keeps the two maximize or restore images in step with the state, whatever caused the
			// change.
			if (WindowState == WindowState.Maximized)
			{
				btnMax_Img.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/norm.png"));
				img_Maximize.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Buttons/btn_restore.png"));
			}
			else
			{
				btnMax_Img.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/max.png"));
				img_Maximize.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Buttons/btn_Maximize.png"));
			}
		}

		public void ApendArgs(string[] args)
		{
			if (args == null)
				return;
		}

		public bool Activate(bool restoreIfMinimized)
		{
			if (restoreIfMinimized)
			{
				if (this.WindowState == WindowState.Minimized)
				{
					// The state recorded before minimizing: Normal stays Normal, anything else
					// restores to Maximized.
					this.WindowState = (PreviousWindowState == WindowState.Normal ? WindowState.Normal : WindowState.Maximized);
				}
			}

			return base.Activate();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Runs first, so the settings checkbox holds its stored value before it is read just
			// below.
			InitializeControls();

			if (ucSettings.checkBoxStartMaximized.IsChecked == true)
			{
				WindowState = WindowState.Maximized;
			}

			Storyboard fadeInMain = (Storyboard)this.FindResource("fadeInMain");
			fadeInMain.Begin(this);

			Storyboard fadeOutMain = (Storyboard)this.FindResource("fadeOutMain");
			// Storyboard.Completed is a plain EventHandler, so this binds the EventArgs overload.
			// API setup therefore waits until the fade-out has finished.
			fadeOutMain.Completed += InitializeINET_API;
			fadeOutMain.Begin(this);

			// Starts with the photo-dependent menu items off, because no photo is loaded yet.
			EnableMenuItems(false);

			if (cmdInputFile != null)
			{
				ucConvertPhoto.OpenCmdFile(cmdInputFile);
			}

			// A missing value yields the default 0. A value that is not an integer makes the `as
			// int?` cast null. In both cases the check is skipped, and only a stored 1 starts it.
			if ((Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\" + g_sAppRegKey + "\\Settings", "AutoUpdate", 0) as int?) == 1)
			{
				CheckForUpdate();
			}
		}

		/// <summary>
		/// Reads the update INI named by the registry value UpdateURL and shows the update dialog
		/// when the check was asked for by hand or found a new version. A downloaded update is
		/// started and the program closes.
		/// </summary>
		private void CheckForUpdate()
		{
			// A missing UpdateURL leaves this null. The check is then skipped and the state stays
			// NoVersionFound.
			string sUpdateIniUrl = Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\" + g_sAppRegKey, "UpdateURL", null) as string;

			LanvoLia.CPribeLia updateCheck = new LanvoLia.CPribeLia();
			updateCheck.Init(g_sAppCompany, g_sAppTitle, sUpdateIniUrl, ProductParams.ProductID, sAPPINSTALL_VERSION);
			m_eUpdateState = UpdateState.NoVersionFound;
			m_bUpdateAvailable = false;
			if (sUpdateIniUrl != null && updateCheck.UpdateCheck())
			{
				m_bUpdateAvailable = updateCheck.bNewVersionFound;
				m_sUpdateUrl = updateCheck.sUpdateUrl;
				m_eUpdateState = m_bUpdateAvailable ? UpdateState.NewVersionFound : UpdateState.NoNewVersionFound;
			}

			// Example: an automatic check that finds nothing returns here silently, and a manual
			// check opens the dialog even with NoNewVersionFound.
			if (!m_bManualUpdate && !m_bUpdateAvailable)
				return;

			wndUpdate updateWindow = new wndUpdate(m_sUpdateUrl, m_iRemainingUpdateDays, m_eUpdateState);
			updateWindow.Owner = this;
			// A true dialog result means an update was downloaded to m_sTempUpdatePath. It is
			// launched, and then this window closes.
			if (updateWindow.ShowDialog() == true)
			{
				System.Diagnostics.Process.Start(updateWindow.m_sTempUpdatePath);
				Close();
			}
		}

		private void Window_Closing(object sender, CancelEventArgs e)
		{
			// The window's HWND is still valid during Closing, so it can be handed to
			// ainet_Shutdown here.
			CloseControls();
			AshInet2Api.ainet_Shutdown(Handle);

		}

		private void Window_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.F1)
			{
				mainMenu_Help_Click(null, null);
			}
		}


		private void Border_Top_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// A double-click toggles Maximized and Normal, and a single press drags the window.
			// DragMove needs the left button held, which is true inside MouseLeftButtonDown.
			if (e.ClickCount == 2)
			{

				if (WindowState == WindowState.Maximized)
				{
					WindowState = WindowState.Normal;
					// The StateChanged handler sets these same images.
					btnMax_Img.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/max.png"));
					img_Maximize.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Buttons/btn_Maximize.png"));
				}
				else
				{
					WindowState = WindowState.Maximized;
					btnMax_Img.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/norm.png"));
					img_Maximize.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Buttons/btn_restore.png"));
				}
			}
			else
			{
				DragMove();
			}

		}

		private void btnMax_Click(object sender, RoutedEventArgs e)
		{

			if (WindowState == WindowState.Maximized)
			{
				WindowState = WindowState.Normal;
				btnMax_Img.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/max.png"));
				img_Maximize.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Buttons/btn_Maximize.png"));
			}

			else
			{
				/* The Win7Taskbar must not be covered by a maximized window. */
				this.WindowStyle = WindowStyle.ToolWindow; // getting the taskbar out of the way first ...
				this.WindowState = WindowState.Maximized;  // ... so we won't have to care about the MaxHeight property.
				this.WindowStyle = WindowStyle.None;       // Important to change windowstyle after maximizing itself

				btnMax_Img.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Main/norm.png"));
				img_Maximize.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Buttons/btn_restore.png"));
			}
		}

		/// <summary>
		/// Activate later restores from here using PreviousWindowState.
		/// </summary>
		private void btnMin_Click(object sender, RoutedEventArgs e)
		{
			WindowState = WindowState.Minimized;
		}

		private void btnClose_Click(object sender, RoutedEventArgs e)
		{
			// The flag is true only while Close() runs, including its Closing handlers, and is
			// reset when Close returns.
			m_bClosing = true;              
			Close();
			m_bClosing = false;
		}

		public void InitializeControls()
		{
			ucConvertPhoto.InitControl();
			ucSettings.InitControl();
			// Setting IsChecked raises the menu checkbox's Checked or Unchecked handler, which
			// writes the same value back to ucConvertPhoto.checkAutoColor.
			checkBox_MenuAutoColor.IsChecked = ucConvertPhoto.checkAutoColor.IsChecked;
		}

		public void CloseControls()
		{
			ucConvertPhoto.CloseControl();
			ucSettings.CloseControl();
			ucBatchProcessing.CloseControl();
		}

		/// <summary>
		/// true enables the save, image-info and rotate menu entries, shows the Save button instead
		/// of Open, and shows the slider and rotate buttons. false reverses every one of these, so
		/// exactly one of Open and Save is visible.
		/// </summary>
		public void EnableMenuItems(bool bEnable)
		{
			if (bEnable)
			{
				stack_MenuSave.IsEnabled = true;
				stack_MenuImageInfo.IsEnabled = true;
				stack_MenuRotateLeft.IsEnabled = true;
				stack_MenuRotateRight.IsEnabled = true;

				ucConvertPhoto.button_GlobalSaveFile.Visibility = Visibility.Visible;
				ucConvertPhoto.button_GlobalOpenFile.Visibility = Visibility.Hidden;
				ucConvertPhoto.grid_OptimizationSlider.Visibility = Visibility.Visible;
				ucConvertPhoto.grid_RotateButtons.Visibility = Visibility.Visible;
			}
			else
			{
				stack_MenuSave.IsEnabled = false;
				stack_MenuImageInfo.IsEnabled = false;
				stack_MenuRotateLeft.IsEnabled = false;
				stack_MenuRotateRight.IsEnabled = false;

				ucConvertPhoto.button_GlobalSaveFile.Visibility = Visibility.Hidden;
				ucConvertPhoto.button_GlobalOpenFile.Visibility = Visibility.Visible;
				ucConvertPhoto.grid_OptimizationSlider.Visibility = Visibility.Hidden;
				ucConvertPhoto.grid_RotateButtons.Visibility = Visibility.Hidden;
			}

		}

		/// <summary>
		/// These menu handlers call the matching ucConvertPhoto handler with null sender and args,
		/// and discard any exception so a failing action does not escape the menu click.
		/// </summary>
		private void mainMenu_OpenFile_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				ucConvertPhoto.btnOpenPhoto_Click(null, null);
			}
			catch { }
		}

		private void mainMenu_SaveFile_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				ucConvertPhoto.btnStartCurrentPhotoConvert_Click(null, null);
			}
			catch { }
		}

		private void mainMenu_OpenCamera_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				ucConvertPhoto.OpenWebCamera();
			}
			catch { }
		}

		private void mainMenu_Close_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void mainMenu_ImageInformation_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				ucConvertPhoto.menuPhotoInformation_Click(null, null);
			}
			catch { }
		}

		public void mainMenu_RotateLeft_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				ucConvertPhoto.btnEditRotateLeft_Click(null, null);
			}
			catch { }
		}
		public void mainMenu_RotateRight_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				ucConvertPhoto.btnEditRotateRight_Click(null, null);
			}
			catch { }
		}

		private void mainMenu_RemoveFile_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				ucConvertPhoto.menuDeleteItem_Click(null, null);
			}
			catch { }
		}

		private void mainMenu_SingleView_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				ucConvertPhoto.btnViewCompare_Click(null, null);
			}
			catch { }
		}

		private void mainMenu_DualView_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				ucConvertPhoto.btnViewDual_Click(null, null);
			}
			catch { }
		}
		private void mainMenu_SplitView_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				ucConvertPhoto.btnViewSplit_Click(null, null);
			}
			catch { }
		}

		private void mainMenu_FullSize_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				ucConvertPhoto.btnViewFullSize_Click(null, null);
			}
			catch { }
		}
		private void mainMenu_FitSize_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				ucConvertPhoto.btnViewFitSize_Click(null, null);
			}
			catch { }
		}
		private void mainMenu_FillSize_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				ucConvertPhoto.btnViewFillSize_Click(null, null);
			}
			catch { }
		}

		private void mainMenu_Register_Click(object sender, RoutedEventArgs e)
		{

		}

		/// <summary>
		/// The flag makes CheckForUpdate show its dialog even when no new version is found.
		/// </summary>
		private void mainMenu_Update_Click(object sender, RoutedEventArgs e)
		{
			m_bManualUpdate = true;
			CheckForUpdate();
		}

		private void mainMenu_Settings_Click(object sender, RoutedEventArgs e)
		{
			btnShowSettings_Click(null, null);
		}

		/// <summary>
		/// Help source order: the registry value HelpURL, then
		/// help\&lt;AssemblyName&gt;_&lt;UICulture&gt;.chm (for example PhotoBooster_de-DE.chm),
		/// then the first *.chm in the help folder.
		/// </summary>
		private void mainMenu_Help_Click(object sender, RoutedEventArgs e)
		{

			// look for URL in registry
			Microsoft.Win32.RegistryKey rkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(g_sAppRegKey);
			string sPath = null;
			try
			{
				// A missing key makes rkey null, and a missing value makes GetValue null. Either
				// throws here, and the catch leaves sPath null.
				sPath = rkey.GetValue("HelpURL").ToString();
			}
			catch
			{
				sPath = null;
			}
			if (rkey != null)
				rkey.Close();

			System.Diagnostics.Process p = new System.Diagnostics.Process();
			string sHelpDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "help");
			DirectoryInfo directory = new DirectoryInfo(sHelpDir);

			string sculture = System.Globalization.CultureInfo.CurrentUICulture.Name;
			string sHelpFile = Assembly.GetExecutingAssembly().GetName().Name + "_" + sculture + ".chm";
			string sHelpfilePath = Path.Combine(sHelpDir, sHelpFile);

			if (!File.Exists(sHelpfilePath))
			{
				FileInfo[] Files;
				try
				{
					// GetFiles does not guarantee an order, so "first" is whichever file it
					// returns first. An empty or missing folder throws and keeps the
					// culture-specific path.
					Files = directory.GetFiles("*.chm");
					sHelpfilePath = Files[0].FullName;
				}
				catch
				{

				}
			}

			if (sPath == null)
			{
				sPath = sHelpfilePath;
			}

			// The chosen path, including a value from the registry, must be an existing file.
			// Otherwise the translated not-found message is shown and nothing starts.
			if (!System.IO.File.Exists(sPath))
			{
				System.Windows.MessageBox.Show(TranslationManager.Instance.GetString("IDS_MSG_T0_FILE_NOT_FOUND"));
				return;
			}
			p.StartInfo.FileName = sPath;

			try
			{
				p.Start();
			}
			catch
			{
				System.Windows.MessageBox.Show(TranslationManager.Instance.GetString("IDS_MSG_T0_FILE_NOT_FOUND"));
				return;
			}
		}

		private void mainMenu_About_Click(object sender, RoutedEventArgs e)
		{
			wndAbout AboutDialog = new wndAbout();
			AboutDialog.Owner = this;

			// The displayed version comes from AshInet2Api, not from sAPPINSTALL_VERSION.
			string sVersion = Brivelin.PrilaZo.Win32.AshInet2Api.GetProductDisplayVersion();
			AboutDialog.SetProductVersion(sVersion);
			AboutDialog.ShowDialog();
		}
		private void GoToWebPage(string WebUrl)
		{
			System.Diagnostics.Process p = new System.Diagnostics.Process();
			// Starting a process with a URL as its file name hands it to the shell's default
			// handler. Failures are ignored.
			p.StartInfo.FileName = WebUrl;
			try
			{
				p.Start();
			}
			catch { }
		}

		private void Instance_LanguageChanged(object sender, EventArgs e)
		{
			// Passes the new culture name so AshInet2Api can retranslate the entries it added to
			// MenuEntryControlStack.
			AshInet2Api.SetMenuLanguage(ref MenuEntryControlStack, TranslationManager.Instance.CurrentLanguage.Name.ToString());
		}

		public void fadeInSettings(bool bShowSettings)
		{
			if (bShowSettings)
			{
				// rectangle is the overlay shown with the settings panel and hidden with it.
				rectangle.Visibility = Visibility.Visible;
				ucSettings.Visibility = Visibility.Visible;
				Storyboard fadeInSettings = (Storyboard)this.FindResource("fadeInSettings");
				fadeInSettings.Begin(this);
			}
			else
			{
				Storyboard fadeOutSettings = (Storyboard)this.FindResource("fadeOutSettings");
				// Storyboard.Begin returns at once, so the Hidden assignments take effect as the
				// fade starts.
				fadeOutSettings.Begin(this);
				rectangle.Visibility = Visibility.Hidden;
				ucSettings.Visibility = Visibility.Hidden;
			}
		}

		public void fadeInBatchMode(bool bShowBatchMode)
		{
			if (bShowBatchMode)
			{
				rectangle.Visibility = Visibility.Visible;
				ucBatchProcessing.Visibility = Visibility.Visible;
				Storyboard fadeInBatchMode = (Storyboard)this.FindResource("fadeInBatchMode");
				fadeInBatchMode.Begin(this);
			}
			else
			{
				Storyboard fadeOutBatchMode = (Storyboard)this.FindResource("fadeOutBatchMode");
				fadeOutBatchMode.Begin(this);
				rectangle.Visibility = Visibility.Hidden;
				ucBatchProcessing.Visibility = Visibility.Hidden;
			}
		}

		public void fadeOutMain(bool bFadeOutMain)
		{
			if (bFadeOutMain)
			{
				rectangle.Visibility = Visibility.Visible;
				Storyboard fadeOutMain = (Storyboard)this.FindResource("fadeOutMain");
				// Unsubscribing the API setup means a later fade-out of this storyboard object
				// does not initialize AshInet2Api again.
				fadeOutMain.Completed -= InitializeINET_API;
				fadeOutMain.Begin(this);
			}
			else
			{
				Storyboard fadeInMain = (Storyboard)this.FindResource("fadeInMain");
				fadeInMain.Completed -= InitializeINET_API;
				fadeInMain.Begin(this);
				rectangle.Visibility = Visibility.Hidden;
			}
		}

		public void MakeVisible(System.Windows.Controls.UserControl uControl)
		{

			// Collapsed removes an element from layout, while Hidden keeps its space. Every panel
			// is turned off before the requested one is shown.
			ucConvertPhoto.Visibility = Visibility.Hidden;
			rectangle.Visibility = Visibility.Collapsed;
			ucBatchProcessing.Visibility = Visibility.Hidden;
			ucSettings.Visibility = Visibility.Collapsed;

			uControl.Visibility = Visibility.Visible;

		}

		public void btnShowConvertPhoto_Click(object sender, RoutedEventArgs e)
		{			
			MakeVisible(ucConvertPhoto);
		}

		public void btnShowSettings_Click(object sender, RoutedEventArgs e)
		{			
			fadeInSettings(true);			
		}

		private void MenuItem_Click(object sender, RoutedEventArgs e)
		{
			// The flag is set before the batch panel fades in, so ucBatchProcessing can tell it is
			// being entered.
			this.ucBatchProcessing.g_bEnteringBatchMode = true;
			this.fadeInBatchMode(true);
		}

		private void main(object sender, MouseButtonEventArgs e)
		{

		}

		private void checkBox_MenuAutoColor_Checked(object sender, RoutedEventArgs e)
		{
			// The Checked and Unchecked pair mirrors the menu checkbox into the converter's
			// auto-color checkbox.
			ucConvertPhoto.checkAutoColor.IsChecked = true;
		}

		private void checkBox_MenuAutoColor_Unchecked(object sender, RoutedEventArgs e)
		{
			ucConvertPhoto.checkAutoColor.IsChecked = false;
		}

		private void image_LogoBottomRight_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			GoToWebPage("http://www.vendor.example");
		}

		private void headerLogo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// A double-click on the logo closes the window. A single click opens the system menu.
			if (e.ClickCount == 2)
			{
				this.Close();
			}
			else
			{
				IntPtr hSysMenu = GetSystemMenu(this.Handle, false);
				if (this.WindowState == WindowState.Normal)
				{
					// Restore is greyed out while the window is Normal, since there is nothing to
					// restore.
					EnableMenuItem(hSysMenu, SC_RESTORE, MF_DISABLED);
				}
				else
				{
					EnableMenuItem(hSysMenu, SC_RESTORE, MF_ENABLED);
				}
				// The menu opens just inside the resize frame, below Border_Top. TPM_RETURNCMD
				// makes the call return the chosen command ID instead of posting it, and 0 means
				// the menu was dismissed.
				uint menuItem = TrackPopupMenuEx(hSysMenu, TPM_RETURNCMD,
					(int)(this.Left + SystemParameters.ResizeFrameVerticalBorderWidth),
					(int)(this.Top + SystemParameters.ResizeFrameHorizontalBorderHeight + this.Border_Top.ActualHeight), this.Handle, IntPtr.Zero);
				if (menuItem == 0) return;
				// Posting WM_SYSCOMMAND lets the default window procedure carry out move, size,
				// minimize, maximize, restore or close.
				PostMessage(this.Handle, WM_SYSCOMMAND, new IntPtr(menuItem), IntPtr.Zero);
			}
		}
	}
}
