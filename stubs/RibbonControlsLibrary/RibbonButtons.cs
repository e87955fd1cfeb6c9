// Stand-in for Microsoft's WPF Ribbon preview library (RibbonControlsLibrary.dll): only the members that SyroMex calls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Microsoft.Windows.Controls.Ribbon
{
    /// <summary>
    /// A button that shows its RibbonCommand and runs it with its CommandParameter when clicked
    /// </summary>
    public class RibbonButton : Button
    {
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == CommandProperty)
                RibbonContent.Show(this, ContentProperty, e.NewValue);
        }
    }

    /// <summary>
    /// A button that shows its RibbonCommand, and toggles IsChecked and runs the command when clicked
    /// </summary>
    public class RibbonToggleButton : ToggleButton
    {
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == CommandProperty)
                RibbonContent.Show(this, ContentProperty, e.NewValue);
        }
    }

    /// <summary>
    /// A combo box of the ribbon
    /// </summary>
    public class RibbonComboBox : ComboBox
    {
    }
}
