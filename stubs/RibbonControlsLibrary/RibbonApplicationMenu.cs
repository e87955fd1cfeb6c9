// Stand-in for Microsoft's WPF Ribbon preview library (RibbonControlsLibrary.dll): only the members that SyroMex calls.
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Windows.Controls.Ribbon
{
    /// <summary>
    /// The drop-down at the ribbon's top: its face is its own Command, and it lists its RibbonApplicationMenuItems.
    /// The Ribbon hosts it in a menu bar.
    /// </summary>
    public class RibbonApplicationMenu : RibbonApplicationMenuItem
    {
        /// <summary>
        /// The Command only gives the face, so it does not disable the menu
        /// </summary>
        protected override bool IsEnabledCore => true;
    }

    /// <summary>
    /// An entry of the application menu that shows its RibbonCommand and runs it when clicked
    /// </summary>
    public class RibbonApplicationMenuItem : MenuItem
    {
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == CommandProperty)
                RibbonContent.Show(this, HeaderProperty, e.NewValue);
        }
    }
}
