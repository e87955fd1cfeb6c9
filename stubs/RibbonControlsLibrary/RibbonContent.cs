// Stand-in for Microsoft's WPF Ribbon preview library (RibbonControlsLibrary.dll): only the members that SyroMex calls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Microsoft.Windows.Controls.Ribbon
{
    /// <summary>
    /// Builds what a ribbon control shows of its RibbonCommand: its face and its tooltip; and the row of a tab or group.
    /// </summary>
    internal static class RibbonContent
    {
        /// <summary>
        /// Makes a row the content of a tab or group, and returns the row's children
        /// </summary>
        internal static UIElementCollection Row(ContentControl owner)
        {
            StackPanel row = new StackPanel { Orientation = Orientation.Horizontal };
            owner.Content = row;
            return row.Children;
        }

        /// <summary>
        /// Shows a new command on a control: its face in faceProperty (Content or Header) and its tooltip
        /// </summary>
        internal static void Show(FrameworkElement control, DependencyProperty faceProperty, object command)
        {
            if (command is RibbonCommand ribbonCommand)
            {
                control.SetValue(faceProperty, Face(ribbonCommand));
                control.ToolTip = ToolTip(ribbonCommand);
            }
        }

        /// <summary>
        /// The command's small image, else its large one, beside its label with its access key
        /// </summary>
        internal static StackPanel Face(RibbonCommand command)
        {
            StackPanel face = new StackPanel { Orientation = Orientation.Horizontal };
            ImageSource image = command.SmallImageSource ?? command.LargeImageSource;
            if (image != null)
                face.Children.Add(new Image { Source = image, Width = 16, Height = 16, Margin = new Thickness(0, 0, 4, 0) });
            face.Children.Add(new AccessText { Text = command.LabelTitle, VerticalAlignment = VerticalAlignment.Center });
            return face;
        }

        private static object ToolTip(RibbonCommand command)
        {
            if (command.ToolTipTitle == null && command.ToolTipDescription == null)
                return null;

            StackPanel tip = new StackPanel { MaxWidth = 320 };
            tip.Children.Add(new TextBlock { Text = command.ToolTipTitle, FontWeight = FontWeights.Bold });
            DockPanel body = new DockPanel { Margin = new Thickness(0, 4, 0, 4) };
            if (command.ToolTipImageSource != null)
                body.Children.Add(new Image { Source = command.ToolTipImageSource, Width = 32, Height = 32, Margin = new Thickness(0, 0, 6, 0), VerticalAlignment = VerticalAlignment.Top });
            body.Children.Add(new TextBlock { Text = command.ToolTipDescription, TextWrapping = TextWrapping.Wrap });
            tip.Children.Add(body);
            if (command.ToolTipFooterTitle != null || command.ToolTipFooterDescription != null)
            {
                tip.Children.Add(new Separator());
                tip.Children.Add(new TextBlock { Text = command.ToolTipFooterTitle, FontWeight = FontWeights.Bold });
                tip.Children.Add(new TextBlock { Text = command.ToolTipFooterDescription, TextWrapping = TextWrapping.Wrap });
            }
            return tip;
        }
    }
}
