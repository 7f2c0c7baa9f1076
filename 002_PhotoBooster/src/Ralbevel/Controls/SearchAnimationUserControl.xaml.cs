/*
 * Code-behind for a user control whose content comes only from its XAML; the constructor just
 * loads that markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ralbevel.Controls
{
    /// <summary>
    /// Interaction logic for SearchAnimationUserControl.xaml
    /// </summary>
    public partial class SearchAnimationUserControl : UserControl
    {
        public SearchAnimationUserControl()
        {
            InitializeComponent();
        }
    }
}
