/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace AnControls
{
    public partial class HyperlinkButton : UserControl
    {
        public HyperlinkButton()
        {
            InitializeComponent();
        }
    }
}
