using System;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Globalization;
using Microsoft.Windows.Controls.Ribbon;

namespace SyroMex
{
    /// <summary>
    /// A base class for ribbon commands to reduce the clutter of common initialization.
    /// </summary>
    public abstract class RibbonCommandBase : RibbonCommand
    {
        /// <summary>
        /// Protected constructor
        /// </summary>
        protected RibbonCommandBase()
        {
            this.Executed += this.OnExecute;
            this.CanExecute += this.OnCanExecute;
        }

        /// <summary>
        /// Handler for the Executed
        /// </summary>
        /// <param name="sender">Sender of the execute. Not used.</param>
        /// <param name="e">Arguments of the execute. Not used.</param>
        protected abstract void OnExecute(object sender, ExecutedRoutedEventArgs e);

        /// <summary>
        /// Handler for CanExecute.
        /// </summary>
        /// <param name="sender">Sender of the execute. Not used.</param>
        /// <param name="e">Arguments of the execute. Not used.</param>
        protected virtual void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
    }

    /// <summary>
    /// Disk command
    /// </summary>
    public class DiskCommand : RibbonCommandBase
    {
        /// <summary>
        /// Constructs a new disk command.
        /// </summary>
        public DiskCommand(string driveLetter, string driveType, string volumeLabel, long totalSize, long availableSpace, BitmapImage image)
        {
            LabelTitle = driveLetter;
            LargeImageSource = image;
            SmallImageSource = image;
            ToolTipTitle = "Select Disk";
            ToolTipDescription = string.Format(CultureInfo.InvariantCulture, "Click on the button to select a disk.\n\nThe disk is selected when the button remains highlighted. Click again to de-select.\n\nKeyboard shortcut: Ctrl+{0}.", driveLetter);
            ToolTipImageSource = image;
            ToolTipFooterTitle = string.Format(CultureInfo.InvariantCulture, "Disk {0}", driveLetter);
            
            StringBuilder sb = new StringBuilder(driveType, 50);
            sb.AppendFormat(CultureInfo.InvariantCulture, ": {0}      Size: {1}      Available: {2}", volumeLabel, HogFormat.SizeF(totalSize), HogFormat.SizeF(availableSpace));
            ToolTipFooterDescription = sb.ToString();
        }

        /// <summary>
        /// Handler for the Executed
        /// </summary>
        /// <param name="sender">Sender of the execute. Not used.</param>
        /// <param name="e">Arguments of the execute. Not used.</param>
        protected override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            DiskArray.ToggleDisk((e.Parameter.ToString()));
        }
    }

    /// <summary>
    /// File Type command
    /// </summary>
    public class FileTypeCommand : RibbonCommandBase
    {
        /// <summary>
        /// Constructs a new file type command.
        /// </summary>
        public FileTypeCommand(string title, BitmapImage image, BitmapImage smallImage, string description, string shortcut)
        {
            LabelTitle = title;
            if (smallImage != null)
            {
                LargeImageSource = image;
                SmallImageSource = smallImage;
            }
            else
            {
                LargeImageSource = image;
                SmallImageSource = image;
            }
            ToolTipImageSource = image;
            ToolTipTitle = "Select File Types to include";
            ToolTipDescription = string.Format(CultureInfo.InvariantCulture, "Click on the buttons to select the file types you wish to scan for.\n\nThe button is selected when it remains highlighted. Click again to de-select.\n\nKeyboard shortcut: Alt+{0}.", shortcut);
            ToolTipFooterTitle = title + " Files";
            ToolTipFooterDescription = description;
        }

        /// <summary>
        /// Handler for the Executed event.
        /// </summary>
        /// <param name="sender">Sender of the execute. Not used.</param>
        /// <param name="e">Arguments of the execute. Not used.</param>
        protected override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            FileTypeArray.ToggleType((e.Parameter.ToString()));
        }
    }

    /// <summary>
    /// File Category command
    /// </summary>
    public class FileCategoryCommand : RibbonCommandBase
    {
        /// <summary>
        /// Constructs a new file category command.
        /// </summary>
        public FileCategoryCommand(string title, BitmapImage image, BitmapImage smallImage, string description, string shortcut)
        {
            LabelTitle = title;
            if (smallImage != null)
            {
                LargeImageSource = image;
                SmallImageSource = smallImage;
            }
            else
            {
                LargeImageSource = image;
                SmallImageSource = image;
            }
            ToolTipImageSource = image;
            ToolTipTitle = "Select File Categories to include";
            ToolTipDescription = string.Format(CultureInfo.InvariantCulture, "Click on the buttons to select the file categories you wish to scan for.\n\nThe button is selected when it remains highlighted. Click again to de-select.\n\nKeyboard shortcut: Alt+{0}.", shortcut);
            ToolTipFooterTitle = title + " Files";
            ToolTipFooterDescription = description;
        }

        /// <summary>
        /// Handler for the Executed event.
        /// </summary>
        /// <param name="sender">Sender of the execute. Not used.</param>
        /// <param name="e">Arguments of the execute. Not used.</param>
        protected override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            FileTypeArray.ToggleType((e.Parameter.ToString()));
        }
    }

    /// <summary>
    /// Action command... start's the find process
    /// </summary>
    public class ActionCommand : RibbonCommandBase
    {
        private readonly Window1 mainwinRef;

        /// <summary>
        /// Constructs a new action command. This performs the heavy lifting of finding files and is defined in the main window scope
        /// </summary>
        public ActionCommand(Window1 window1, string title, BitmapImage image, BitmapImage smallImage, string description)
        {
            mainwinRef = window1;
            LabelTitle= title;
            if (smallImage != null)
            {
                LargeImageSource = image;
                SmallImageSource = smallImage;
            }
            else
            {
                LargeImageSource = image;
                SmallImageSource = image;
            }
            ToolTipImageSource = image;
            ToolTipTitle = "Find Files";
            ToolTipDescription = "Click this button when you are done specifying the search criteria: which drives to scan, file types, sizes, etc.\n\nYou can also start the search by clicking Find at the bottom of the search window.\n\nKeyboard shortcut: Alt+G (or Alt+F)";
            ToolTipFooterTitle = "Stop";
            ToolTipFooterDescription = description;
        }

        /// <summary>
        /// Handler for the Executed event.
        /// </summary>
        /// <param name="sender">Sender of the execute. Not used.</param>
        /// <param name="e">Arguments of the execute. Not used.</param>
        protected override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            mainwinRef.Find();
        }
    }

    /// <summary>
    /// Message command...shows the about box
    /// </summary>
    public class MessageCommand : RibbonCommandBase
    {
        /// <summary>
        /// Handler for the Executed event.
        /// </summary>
        /// <param name="sender">Sender of the execute</param>
        /// <param name="e">Arguments of the execute.</param>
        protected override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            new AboutBox { Owner = (Window)sender }.ShowDialog();
        }
    }
}
