/*
 * A user control that shows one native menu entry as a label. It holds the native item ID and menu
 * type that AshInet2Api sets, and on a mouse click passes that ID to the DLL. The main window is
 * closed when the result is CloseApp or RestartApplication.
 */
using System;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace Pelmerel
{
    /// <summary>
    /// Interaction logic for MenuEntryControl.xaml
    /// </summary>
    public partial class MenuEntryControl : UserControl
    {
        /// <summary>
        /// 0 equals AinetMenuID.Seperator, so a control whose ID was never set is treated as a
        /// separator and skipped when relabeling.
        /// </summary>
        int menuID = 0;
        public MenuEntryControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Holds the AinetMenuType number of the list this entry came from.
        /// </summary>
        int contextID;
        public int ContextID
        {
            get { return contextID; }
            set { contextID = value; }
        }
        public void SetText(String sText)
        {
            label_MenuItem.Content = sText;
        }
        public void SetMenuID(int nID)
        {
            menuID = nID;
        }
        public int GetMenuID()
        {
            return menuID;
        }

        private void MenuItem_Clicked(object sender, MouseButtonEventArgs e)
        {
            // The handle is read from the current main window at click time, so this does not
            // depend on the handle Initialize stored.
            Brivelin.PrilaZo.Win32.AshInet2Api.AinetResult ainetResult = 
                (Brivelin.PrilaZo.Win32.AshInet2Api.AinetResult)Brivelin.PrilaZo.Win32.AshInet2Api.ainet_ProcessMenuItem(new System.Windows.Interop.WindowInteropHelper(Application.Current.MainWindow).Handle, menuID);
            if (ainetResult == Brivelin.PrilaZo.Win32.AshInet2Api.AinetResult.CloseApp)
            {
                Application.Current.MainWindow.Close();
            }
            if (ainetResult == Brivelin.PrilaZo.Win32.AshInet2Api.AinetResult.RestartApplication)
            {
                Application.Current.MainWindow.Close();
            }
        }
    }
}
