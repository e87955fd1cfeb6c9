/*
 * Shows a dialog that is bound to itself and reads a file's name, folder, size, timestamps and
 * attributes through one FileInfo. It also lets three attribute flags be toggled on the file. The
 * constructor sets the data context and builds the FileInfo before the markup loads, then recolors
 * the tab control and window for the black or silver theme. Each attribute setter changes one bit
 * of the current flags and writes them straight back, so the other flags are kept.
 */
namespace SyroMex
{
    using System.IO;
    using System.Windows;
    using System.Globalization;
    
    /// <summary>
    /// Displays file properties
    /// </summary>
    public partial class FileProperties
    {
        // Our file info
        private readonly FileInfo fileInfo;
        
        /// <summary>
        /// Component constructor
        /// </summary>
        public FileProperties(string pathName, GlobalData globalData)
        {
            // The data context and FileInfo are both in place before InitializeComponent, so
            // markup bindings can read the getters as soon as they load.
            this.DataContext = this;
            // Building the FileInfo does not require the file to exist; a missing file is only
            // noticed when a getter such as FileSize reads it.
            fileInfo = new FileInfo(pathName);
            InitializeComponent();

            // Gradients run from the bottom (y 1) to the top (y 0) at the horizontal center, so
            // the first color sits at the bottom.
            var pointStart = new Point(0.5, 1);
            var pointEnd = new Point(0.5, 0);

            // A null globalData makes the switched value null, which matches no case, so the
            // markup's default colors stay; any other theme does the same.
            switch (globalData?.MyTheme)
            {
                case ThemeSelection.EBlack:
                    tabControl1.Background = new System.Windows.Media.LinearGradientBrush(System.Windows.Media.Color.FromRgb(250, 250, 250),
                                                                                                       System.Windows.Media.Color.FromRgb(200, 200, 200),
                                                                                                       pointStart, pointEnd );
                    Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0, 0));
                    break;
                case ThemeSelection.ESilver:
                    tabControl1.Background = new System.Windows.Media.LinearGradientBrush(System.Windows.Media.Color.FromRgb(255,255,255),
                                                                                                       System.Windows.Media.Color.FromRgb(235,235,235),
                                                                                                       pointStart, pointEnd );
                    Background = new System.Windows.Media.LinearGradientBrush(System.Windows.Media.Color.FromRgb(150, 150, 150),
                                                                               System.Windows.Media.Color.FromRgb(210, 210, 210),
                                                                               pointStart, pointEnd );
                    break;
            }
        }

        /// <summary>
        /// File name
        /// </summary>
        public string FileName => fileInfo.Name;

        /// <summary>
        /// Just the file path
        /// </summary>
        public string FPath => fileInfo.DirectoryName;

        /// <summary>
        /// File attributes
        /// </summary>
        public FileAttributes FAttributes => fileInfo.Attributes;

        /// <summary>
        /// File size
        /// </summary>
        public string FileSize => HogFormat.SizeWithBytes(fileInfo.Length);

        /// <summary>
        /// Creation timestamp
        /// </summary>
        public string CreateStamp => fileInfo.CreationTime.ToString("F", CultureInfo.CurrentCulture);

        /// <summary>
        /// Last access timestamp
        /// </summary>
        public string AccessStamp => fileInfo.LastAccessTime.ToString("F", CultureInfo.CurrentCulture);

        /// <summary>
        /// Modified timestamp
        /// </summary>
        public string ModifiedStamp => fileInfo.LastWriteTime.ToString("F", CultureInfo.CurrentCulture);

        /// <summary>
        /// Is the read-only attribute set?
        /// </summary>
        public int ReadOnly
        {
            // The flag maps to 1 or 0. For example, ReadOnly|Archive masked with ReadOnly gives a
            // nonzero result, so the getter returns 1.
            get { return (fileInfo.Attributes & FileAttributes.ReadOnly) > 0 ? 1 : 0; }
            // Zero clears the flag and any other value sets it, so 2 or -1 both mean set.
            // Assigning Attributes writes the change to the file immediately.
            set { if (value == 0)
            {
                fileInfo.Attributes &= ~FileAttributes.ReadOnly;
            }
            else
            {
                fileInfo.Attributes |= FileAttributes.ReadOnly;
            }
            }
        }

        /// <summary>
        /// Is the hidden attribute set?
        /// </summary>
        public int Hidden
        {
            // Same 1/0 mapping and setter rule as ReadOnly, applied to the Hidden bit.
            get { return (fileInfo.Attributes & FileAttributes.Hidden) > 0 ? 1 : 0; }
            set { if (value == 0)
            {
                fileInfo.Attributes &= ~FileAttributes.Hidden;
            }
            else
            {
                fileInfo.Attributes |= FileAttributes.Hidden;
            }
            }
        }

        /// <summary>
        /// Is the system file attribute set?
        /// </summary>
        public int SystemFile
        {
            // Same 1/0 mapping and setter rule, applied to the System bit.
            get { return (fileInfo.Attributes & FileAttributes.System) > 0 ? 1 : 0; }
            set
            {
                if (value == 0)
                {
                    fileInfo.Attributes &= ~FileAttributes.System;
                }
                else
                {
                    fileInfo.Attributes |= FileAttributes.System;
                }
            }
        }

        /// <summary>
        /// Close the dialog when the OK button is clicked
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">Args</param>
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // Closing applies nothing further, because the attribute setters have already written
            // their changes.
            this.Close();
        }
    }
}
