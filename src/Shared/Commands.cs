/*
 * Two ribbon commands: running the help command opens help.chm through Windows Forms help, while
 * the register command does nothing when run.
 */
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;

namespace SyroMex
{
	public class HelpCommand : RibbonCommandBase
	{
		protected override void OnExecute(object sender, ExecutedRoutedEventArgs e)
		{
			System.Windows.Forms.Help.ShowHelp(null, "help.chm");
		}
	}

	public class RegisterCommand : RibbonCommandBase
	{
		protected override void OnExecute (object sender, ExecutedRoutedEventArgs e)
		{
		}
	}
}
