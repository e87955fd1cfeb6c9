// Stand-in for Microsoft's WPF Ribbon preview library (RibbonControlsLibrary.dll): only the members that SyroMex calls.
using System.Windows;
using System.Windows.Input;

namespace Microsoft.Windows.Controls.Ribbon
{
    /// <summary>
    /// The window that hosts a ribbon: it binds every RibbonCommand routed to it, so that the command's
    /// handlers get the window as sender and the clicked control's CommandParameter as e.Parameter.
    /// </summary>
    public class RibbonWindow : Window
    {
        public RibbonWindow()
        {
            AddHandler(CommandManager.ExecutedEvent, new ExecutedRoutedEventHandler(OnCommandExecuted));
            AddHandler(CommandManager.CanExecuteEvent, new CanExecuteRoutedEventHandler(OnCommandCanExecute));
            // Controls created before they joined the window asked too early: ask again
            Loaded += (sender, e) => CommandManager.InvalidateRequerySuggested();
        }

        private void OnCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command is RibbonCommand command)
            {
                command.RaiseExecuted(this, e);
                e.Handled = true;
            }
        }

        private void OnCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (e.Command is RibbonCommand command)
            {
                command.RaiseCanExecute(this, e);
                e.Handled = true;
            }
        }
    }
}
