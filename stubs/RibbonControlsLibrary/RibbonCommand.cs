// Stand-in for Microsoft's WPF Ribbon preview library (RibbonControlsLibrary.dll): only the members that SyroMex calls.
using System.Windows.Input;
using System.Windows.Media;

namespace Microsoft.Windows.Controls.Ribbon
{
    /// <summary>
    /// A routed command that carries the label, images and tooltip of the ribbon controls that run it.
    /// Its Executed and CanExecute handlers are raised by the RibbonWindow that the command is routed to.
    /// </summary>
    public class RibbonCommand : RoutedUICommand
    {
        public string LabelTitle { get; set; }
        public ImageSource SmallImageSource { get; set; }
        public ImageSource LargeImageSource { get; set; }
        public string ToolTipTitle { get; set; }
        public string ToolTipDescription { get; set; }
        public ImageSource ToolTipImageSource { get; set; }
        public string ToolTipFooterTitle { get; set; }
        public string ToolTipFooterDescription { get; set; }

        public event ExecutedRoutedEventHandler Executed;
        public new event CanExecuteRoutedEventHandler CanExecute;

        internal void RaiseExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            Executed?.Invoke(sender, e);
        }

        /// <summary>
        /// A command runs when its CanExecute handler says so; without one, when it has an Executed handler.
        /// </summary>
        internal void RaiseCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (CanExecute != null)
                CanExecute(sender, e);
            else
                e.CanExecute = Executed != null;
        }
    }
}
