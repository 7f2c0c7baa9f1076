/*
 * Wraps the functions of a native DLL through P/Invoke and builds WPF menus from the menu lists
 * that DLL reports. Initialize must run first: it stores the parent window handle and language in
 * static fields, computes and caches the product version, and passes product data, registry
 * locations and registration values to the DLL. StartAllChecks and Menu_Click later pass that
 * stored handle to native calls, and close the main window when the DLL answers CloseApp or
 * RestartApplication. Each menu builder walks the native list by index and frees every returned
 * string right after copying it. Exceptions are shown in a message box and turned into false or
 * partial results.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using Microsoft.Win32;
using Pelmerel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.IO;
using System.Reflection;


namespace Brivelin.PrilaZo.Win32
{
    public sealed class AshInet2Api
    {
        // AshAPI Definitions
        // The filename for the ainet API DLL (external function import).
        private const string AINET_FILE_NAME = "supereasy_inet2.dll";
        // Expected API version.
        private const int AINET_API_VERSION = 2;
        // Initialize return values to be equivalent to those of the C API.
        private const int AINET_FALSE = 0;
        private const int AINET_TRUE = 1;
        // API OPTIONS
        private const int AINET_OP_USE_SETTINGS_DIALOG = 1;

        /// <summary>
        /// Parent window handle passed to native checks and menu actions; it stays IntPtr.Zero
        /// until Initialize stores one.
        /// </summary>
        private static IntPtr mainWnd = IntPtr.Zero;
        private static string mainLang = "";
        /// <summary>
        /// Version string built once in Initialize and reused by GetProductDisplayVersion; empty
        /// until then.
        /// </summary>
        private static string productVersion = "";
        /// <summary>
        /// The predefined Windows registry root handles, passed to the DLL as base keys together
        /// with a subkey path.
        /// </summary>
        private static UIntPtr HKEY_LOCAL_MACHINE   = new UIntPtr (0x80000002);
        private static UIntPtr HKEY_CURRENT_USER    = new UIntPtr (0x80000001);

        [DllImport(AINET_FILE_NAME, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        public static extern int ainet_Init(int nVersion);
        [DllImport(AINET_FILE_NAME, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        public static extern void ainet_SetOption(int nOption, int bActivate);
        [DllImport(AINET_FILE_NAME, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        public static extern void ainet_SetBaseFolder([MarshalAs(UnmanagedType.LPWStr)] String sBaseFolder);
        [DllImport(AINET_FILE_NAME, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        public static extern void ainet_SetProductID([MarshalAs(UnmanagedType.LPWStr)] String sProduct);
        [DllImport(AINET_FILE_NAME, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        public static extern void ainet_SetProductVersion([MarshalAs(UnmanagedType.LPWStr)] String sVersion);
        [DllImport(AINET_FILE_NAME, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        public static extern void ainet_SetProductName([MarshalAs(UnmanagedType.LPWStr)] String sName);
        [DllImport(AINET_FILE_NAME, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        public static extern void ainet_SetProductLang([MarshalAs(UnmanagedType.LPWStr)] String sLang);
        [DllImport(AINET_FILE_NAME, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        public static extern AinetResult ainet_StartAllChecks(IntPtr hParentWnd);
        [DllImport(AINET_FILE_NAME, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        public static extern void ainet_SetRegistryKey(UIntPtr hBaseKey, [MarshalAs(UnmanagedType.LPWStr)] String sKey);
        [DllImport(AINET_FILE_NAME, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        public static extern void ainet_SetUserRegistryKey(UIntPtr hBaseKey, [MarshalAs(UnmanagedType.LPWStr)] String sKey);
        [DllImport(AINET_FILE_NAME, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        public static extern void ainet_Shutdown(IntPtr hParentWnd);
        [DllImport(AINET_FILE_NAME, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        public static extern void ainet_Destroy();
        [DllImport(AINET_FILE_NAME, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        public static extern int ainet_GetMenuItemsCount(AinetMenuType menu);
        [DllImport(AINET_FILE_NAME, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        public static extern AinetMenuID ainet_GetMenuItemsID(AinetMenuType menu, int nIndex );
        /// <summary>
        /// Returns a pointer to a wide string owned by the DLL; each shown caller copies it with
        /// Marshal.PtrToStringAuto and then hands it back through ainet_FreeWideString.
        /// </summary>
        [DllImport(AINET_FILE_NAME, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        public static extern IntPtr ainet_GetMenuItemsText(AinetMenuType menu, int nIndex);
        [DllImport(AINET_FILE_NAME, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        public static extern IntPtr ainet_GetMenuItemsImage(AinetMenuType menu, int nIndex);
        [DllImport(AINET_FILE_NAME, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        public static extern IntPtr ainet_GetMenuItemsImagePNG(AinetMenuType menu, int nIndex);
        [DllImport(AINET_FILE_NAME, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        public static extern AinetMenuID ainet_ProcessMenuItem(IntPtr hParentWnd, int nID);
        [DllImport(AINET_FILE_NAME, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        public static extern int ainet_RegistrationManagerIsFullVersion();
        [DllImport(AINET_FILE_NAME, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        public static extern IntPtr ainet_GetProductDisplayVersion([MarshalAs(UnmanagedType.LPWStr)] String sVersion);
        [DllImport(AINET_FILE_NAME, CharSet=CharSet.Ansi, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        public static extern void ainet_FreeString(IntPtr sBuffer);
        /// <summary>
        /// Every shown caller runs this right after copying the text, so the pointer is never read
        /// again once freed.
        /// </summary>
        [DllImport(AINET_FILE_NAME, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        public static extern void ainet_FreeWideString(IntPtr sBuffer);
        [DllImport(AINET_FILE_NAME, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        public static extern int ainet_InitRegistrationManager(
            [MarshalAs(UnmanagedType.LPWStr)] String sSecret,
            [MarshalAs(UnmanagedType.LPWStr)] String sKeyVersion,
            [MarshalAs(UnmanagedType.LPWStr)] String sKeyID,
            [MarshalAs(UnmanagedType.LPWStr)] String sVal1,
            [MarshalAs(UnmanagedType.LPWStr)] String sVal2,
            [MarshalAs(UnmanagedType.LPWStr)] String sVal3
            );
        [DllImport(AINET_FILE_NAME, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        public static extern void ainet_SetRegisterRegistryKey(UIntPtr hBaseKey, [MarshalAs(UnmanagedType.LPWStr)] String sKey);
        [DllImport(AINET_FILE_NAME, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        public static extern void ainet_SetSystemRegistryKey(UIntPtr hBaseKey, [MarshalAs(UnmanagedType.LPWStr)] String sKey);

        /// <summary>
        /// Numeric results of native calls; the shown callers act only on CloseApp and
        /// RestartApplication, and every other value counts as success.
        /// </summary>
        public enum AinetResult
        {
            Ok = 0,
            CloseApp = 1,
            NothingToDo = 2,
            Error = 3,
            Aborted = 4,
            InvalidConfiguration = 5,
            NoLangPack = 6,
            RestartApplication = 7,
            True = 8,
            False = 9
        }

        /// <summary>
        /// Picks which native menu list the count, ID, text and image queries read;
        /// MenuEntryControl stores it as ContextID so the same list can be queried again later.
        /// </summary>
        public enum AinetMenuType
        {
            Settings = 0,
            MyPelmerel = 1,
            Help = 2
        }

        /// <summary>
        /// The numbers are the native item IDs. Seperator = 0 is also the ID of an unset
        /// MenuEntryControl.
        /// </summary>
        public enum AinetMenuID
        {
            Seperator = 0,
            SettingsServiceChannel = 1,
            InetBuy = 2,
            InetTellAFriend = 3,
            InetMyPelmerel = 4,
            TodaysOffers = 5,
            Newsletter = 6,
            PelmerelHomepage = 7,
            PelmerelProducts = 8,
            PelmerelSupport = 9,
            PelmerelOnlineUpgrades = 10,
            PelmerelOnlineUpdates = 11,
            InetRegister = 12,
        }

        /// <summary>
        /// Private constructor keeps callers from creating instances; the class is used through its
        /// static members.
        /// </summary>
        private AshInet2Api()
        {
        }


        ~AshInet2Api()
        {
            ainet_Destroy();
        }
        #region AshAPI

        public static bool Initialize(IntPtr ParentWnd, string ProductLang)
        {
            // Handle and language are stored before the try, so they keep their new values even if
            // a native call below fails.
            mainWnd = ParentWnd;
            mainLang = ProductLang;

            // Any exception, including a DllNotFoundException or EntryPointNotFoundException when
            // the DLL or an export cannot be loaded, ends the sequence, is shown, and yields
            // false; calls made before it stay in effect.
            try
            {
                // Set the API version.
                ainet_Init(AINET_API_VERSION);

                // Set the application's base folder.
                ainet_SetBaseFolder(System.Windows.Forms.Application.StartupPath); 
                // Set product ID, version, name and language.
                ainet_SetProductID("0008");
                // The version is computed only on the first call; later calls reuse the cached
                // string.
                if (string.IsNullOrEmpty(productVersion))
                {
                    Version vrs = Assembly.GetExecutingAssembly().GetName().Version;
                    // Build is used as the year, Revision / 100 as the month and Revision % 100 as
                    // the day; values outside a valid date, such as Build 0 or Revision 1315,
                    // throw ArgumentOutOfRangeException, which the catch turns into false.
                    DateTime dt = new DateTime(vrs.Build, vrs.Revision / 100, vrs.Revision % 100);
                    // Worked example: Build 7 and Revision 315 give month 3 and day 15, day of
                    // year 31 + 28 + 15 = 74, so dvrs = 7 * 1000 + 74 = 7074.
                    uint dvrs = (uint)(vrs.Build % 10) * 1000 + (uint)dt.DayOfYear;
                    // With Major 1 and Minor 2 the example above becomes "1.2.7074".
                    productVersion = string.Format("{0}.{1}.{2}", vrs.Major, vrs.Minor, dvrs);
                }
                ainet_SetProductVersion(productVersion);

                ainet_SetProductName("Brightpix Photo Booster");
                ainet_SetProductLang(ProductLang);
                // Set machine and user registry keys
                ainet_SetRegistryKey(HKEY_LOCAL_MACHINE, String.Format("{0}\\{1}\\{2}\\ash_inet", "Software", "SuperEasy Software", "Photo Booster"));
                // The machine and user keys use the same subkey path under different roots.
                ainet_SetUserRegistryKey(HKEY_CURRENT_USER, String.Format("{0}\\{1}\\{2}\\ash_inet", "Software", "SuperEasy Software", "Photo Booster"));

                // Make API use the ainet settings dialog (default behaviour)
                ainet_SetOption(AINET_OP_USE_SETTINGS_DIALOG, AINET_TRUE);

                // The registration key gets its own path in the current-user hive, separate from
                // the ash_inet subkey.
                ainet_SetRegisterRegistryKey(HKEY_CURRENT_USER, "Software\\Microsoft");
                // The system key reuses the ash_inet subkey path, also rooted in the current-user
                // hive.
                ainet_SetSystemRegistryKey(HKEY_CURRENT_USER, String.Format("{0}\\{1}\\{2}\\ash_inet", "Software", "SuperEasy Software", "Photo Booster"));

                // Init registration manager.
                ainet_InitRegistrationManager("<REGISTRATION_SECRET>", "A", "SEPB", "MicroDriver", "Berlin NewYork Tokio", "System Report");

            }
            catch (Exception e)
            {
                MessageBox.Show( e.Message );
                return false;
            }
            return true;
        }

        /// <summary>
        /// Relies on mainWnd from Initialize; it returns false when the main window is being closed
        /// or an exception occurs, and true for every other result, Error included.
        /// </summary>
        public static bool StartAllChecks()
        {
            try
            {
                // Now perform all automatic checks.

                AinetResult ainetResult = ainet_StartAllChecks(mainWnd);

                // CloseApp and RestartApplication are handled alike: the main window is closed and
                // false tells the caller to stop.
                if (ainetResult == AinetResult.CloseApp)
                {
                    Application.Current.MainWindow.Close();
                    return false;
                }
                if (ainetResult == AinetResult.RestartApplication)
                {
                    Application.Current.MainWindow.Close();
                    return false;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// mainLang is updated even when the native call throws and false is returned.
        /// </summary>
        public static bool SetLanguage(string ProductLang)
        {
            mainLang = ProductLang;

            try
            {
                ainet_SetProductLang(ProductLang);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Relabels existing entries in the new language: for each entry it finds the native item
        /// with the same ID in the list named by its ContextID and copies that text. Every child of
        /// the stack must be a MenuEntryControl, or the foreach cast throws; this method has no
        /// catch.
        /// </summary>
        public static void SetMenuLanguage(ref StackPanel MenuEntryControlStack, string ProductLanguage)
        {
            // change text of the menu and sub menu items
            SetLanguage(ProductLanguage);

            foreach (MenuEntryControl m_MenuEntry in MenuEntryControlStack.Children)
            {
                // ID 0 marks separators and never-assigned controls, and neither has native text
                // to fetch.
                if (m_MenuEntry.GetMenuID() != (int)AinetMenuID.Seperator)
                {
                    AinetMenuType m_Type = (AinetMenuType)m_MenuEntry.ContextID;

                    // A linear search per entry, so the work grows with entries times native
                    // items.
                    int cnt = Brivelin.PrilaZo.Win32.AshInet2Api.ainet_GetMenuItemsCount(m_Type);
                    for (int i = 0; i < cnt; ++i)
                    {
                        int nID = (int)Brivelin.PrilaZo.Win32.AshInet2Api.ainet_GetMenuItemsID(m_Type, i);
                        if (nID == m_MenuEntry.GetMenuID())
                        {
                            IntPtr itemText = Brivelin.PrilaZo.Win32.AshInet2Api.ainet_GetMenuItemsText(m_Type, i); 

                            // On Windows PtrToStringAuto reads the pointer as a UTF-16 string,
                            // matching the wide-string free below.
                            String meText = Marshal.PtrToStringAuto(itemText);
                            // The text is already copied into a managed string, so the native
                            // buffer can be released before the label is set.
                            Brivelin.PrilaZo.Win32.AshInet2Api.ainet_FreeWideString(itemText);
                            // Set text for first label in grid 
                            m_MenuEntry.SetText(meText);
                            // Only the first native item with a matching ID is used.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends one MenuEntryControl per native item of the given menu and returns how many it
        /// added. Items already present by ID and separators are skipped. Example: stack IDs 4 and
        /// 9 with native IDs 0, 4, 7 adds only 7 and returns 1. On an exception the count added so
        /// far is returned and those entries stay.
        /// </summary>
        public static int AddMenuItems(ref StackPanel MenuEntryControlStack, AinetMenuType ainetMenuType)
        {
            int nAddCount = 0;
            try
            {
                {
                    // The native count is queried again on each pass of the loop.
                    for (int i = 0; i < ainet_GetMenuItemsCount(ainetMenuType); ++i)
                    {
                        bool bIsAlreadyInStackPanel = false;
                        int nID = (int)ainet_GetMenuItemsID(ainetMenuType, i);
                        // Duplicates are matched by ID alone, so an ID already added from another
                        // menu type is also skipped.
                        foreach (MenuEntryControl existingEntry in MenuEntryControlStack.Children)
                        {
                            if (existingEntry.GetMenuID() == nID)
                                bIsAlreadyInStackPanel = true;
                        }
                        if (bIsAlreadyInStackPanel)
                            continue;
                        if (nID == (int)AinetMenuID.Seperator)
                            continue;

                        MenuEntryControl m_MenuEntry = new MenuEntryControl();
                        {
                            IntPtr itemText = ainet_GetMenuItemsText(ainetMenuType, i);

                            String menuText = Marshal.PtrToStringAuto(itemText);
                            ainet_FreeWideString(itemText);

                            m_MenuEntry.SetText(menuText);
                            m_MenuEntry.SetMenuID(nID);
                            // Records the menu type so SetMenuLanguage can look this item up in
                            // the same native list.
                            m_MenuEntry.ContextID = (int)ainetMenuType;
                            MenuEntryControlStack.Children.Add(m_MenuEntry);
                            ++nAddCount;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return nAddCount;
            }
            return nAddCount;
        }
        /// <summary>
        /// Click handler attached by AddMenu, GetMenu and AddMenu2ContextMenu; CommandParameter
        /// holds the AinetMenuID boxed when the item was built, read back as its int value.
        /// </summary>
        static void Menu_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = e.Source as MenuItem;
            int nID = (int)mi.CommandParameter;
            // The native return is declared as AinetMenuID and is read as AinetResult by its
            // number, so 1 means CloseApp and 7 means RestartApplication.
            AinetResult ainetResult = (AinetResult)ainet_ProcessMenuItem(mainWnd, nID);
            if (ainetResult == AinetResult.CloseApp)
            {
                Application.Current.MainWindow.Close();
            }
            if (ainetResult == AinetResult.RestartApplication)
            {
                Application.Current.MainWindow.Close();
            }
        }

        /// <summary>
        /// Asks the DLL to format the cached productVersion, which is empty before Initialize; any
        /// exception yields "?".
        /// </summary>
        public static String GetProductDisplayVersion()
        {
            try
            {
                IntPtr ip = ainet_GetProductDisplayVersion(productVersion);
                String productDisplayVersion = Marshal.PtrToStringAuto(ip);
                ainet_FreeWideString(ip);
                return productDisplayVersion;
            }
            catch (Exception)
            {
            }
            return "?";
        }
        /// <summary>
        /// Appends the native items of one menu type to an existing context menu, without icons;
        /// native separators become WPF Separators. On an exception it returns false and keeps the
        /// items added before the failure.
        /// </summary>
        public static bool AddMenu(ref ContextMenu mainMenu, AinetMenuType ainetMenuType)
        {
            try
            {
                {
                    for (int i = 0; i < ainet_GetMenuItemsCount(ainetMenuType); ++i)
                    {
                        AinetMenuID menuID = ainet_GetMenuItemsID(ainetMenuType, i);
                        if (menuID == AinetMenuID.Seperator)
                        {
                            mainMenu.Items.Add(new Separator());
                        }
                        else
                        {
                            MenuItem menuItem = new MenuItem();
                            {
                                IntPtr itemText = ainet_GetMenuItemsText(ainetMenuType, i);
                                String menuText = Marshal.PtrToStringAuto(itemText);
                                ainet_FreeWideString(itemText);
                                menuItem.Header = menuText;
                                menuItem.Click += new RoutedEventHandler(Menu_Click);
                                menuItem.CommandParameter = menuID;
                                mainMenu.Items.Add(menuItem);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds a new context menu with an icon on each item whose image path points to an
        /// existing file. The menu is returned even after an exception, then holding only the items
        /// built before it.
        /// </summary>
        public static ContextMenu GetMenu(AinetMenuType ainetMenuType)
        {
            ContextMenu contextMenu = new ContextMenu();
            try
            {
                {
                    for (int i = 0; i < ainet_GetMenuItemsCount(ainetMenuType); ++i)
                    {
                        AinetMenuID menuID = ainet_GetMenuItemsID(ainetMenuType, i);
                        if (menuID == AinetMenuID.Seperator)
                        {
                            contextMenu.Items.Add(new Separator());
                        }
                        else
                        {
                            MenuItem menuItem = new MenuItem();
                            {
                                IntPtr itemText = ainet_GetMenuItemsText(ainetMenuType, i);
                                String menuText = Marshal.PtrToStringAuto(itemText);
                                ainet_FreeWideString(itemText);
                                menuItem.Header = menuText;
                                // add icon
                                {
                                    // The variables are reused: this native string is the image
                                    // file path, freed like the item text.
                                    itemText = ainet_GetMenuItemsImagePNG(ainetMenuType, i);
                                    menuText = Marshal.PtrToStringAuto(itemText);
                                    ainet_FreeWideString(itemText);

                                    // File.Exists returns false for a null, empty or missing path,
                                    // so such items simply get no icon.
                                    if (File.Exists(menuText))
                                    {
                                        Image image = new Image();
                                        BitmapImage bmpImage = new BitmapImage();
                                        bmpImage.BeginInit();
                                        // UriKind.Absolute needs a full path; a relative path that
                                        // File.Exists accepts makes the Uri constructor throw, and
                                        // the outer catch then ends the loop.
                                        bmpImage.UriSource = new Uri(menuText, UriKind.Absolute);
                                        bmpImage.EndInit();
                                        image.Source = bmpImage;
                                        image.Stretch = Stretch.Uniform;
                                        menuItem.Icon = image;
                                    }
                                }
                                
                                menuItem.Click += new RoutedEventHandler(Menu_Click);
                                menuItem.CommandParameter = menuID;
                                contextMenu.Items.Add(menuItem);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return contextMenu;
            }
            return contextMenu;
        }

        /// <summary>
        /// Same as GetMenu but appends to the given menu and returns that same instance, with a
        /// leading separator between the existing items and the new ones.
        /// </summary>
        public static ContextMenu AddMenu2ContextMenu(ContextMenu mainMenu, AinetMenuType ainetMenuType)
        {
            try
            {
                {
                    for (int i = 0; i < ainet_GetMenuItemsCount(ainetMenuType); ++i)
                    {
                        AinetMenuID menuID = ainet_GetMenuItemsID(ainetMenuType, i);
                        if (menuID == AinetMenuID.Seperator)
                        {
                            mainMenu.Items.Add(new Separator());
                        }
                        else
                        {
                            // The separator is added only when the first native item is not one
                            // already. Example: IDs 7, 9 give Separator, 7, 9; IDs 0, 7 give one
                            // Separator from item 0, then 7.
                            if (i == 0)
                            {
                                mainMenu.Items.Add(new Separator());
                            }

                            MenuItem menuItem = new MenuItem();
                            {
                                IntPtr itemText = ainet_GetMenuItemsText(ainetMenuType, i);
                                String menuText = Marshal.PtrToStringAuto(itemText);
                                ainet_FreeWideString(itemText);
                                menuItem.Header = menuText;

                                // add icon
                                {
                                    itemText = ainet_GetMenuItemsImagePNG(ainetMenuType, i);
                                    menuText = Marshal.PtrToStringAuto(itemText);
                                    ainet_FreeWideString(itemText);

                                    if (File.Exists(menuText))
                                    {
                                        Image image = new Image();
                                        BitmapImage bmpImage = new BitmapImage();
                                        bmpImage.BeginInit();
                                        bmpImage.UriSource = new Uri(menuText, UriKind.Absolute);
                                        bmpImage.EndInit();
                                        image.Source = bmpImage;
                                        image.Stretch = Stretch.Uniform;
                                        menuItem.Icon = image;
                                    }
                                }

                                menuItem.Click += new RoutedEventHandler(Menu_Click);
                                menuItem.CommandParameter = menuID;
                                mainMenu.Items.Add(menuItem);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return mainMenu;
            }
            return mainMenu;
        }
        #endregion
    }
}
