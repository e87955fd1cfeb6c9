namespace SyroMex
{
    using System.ComponentModel;
    using System.Windows.Media;
    using System.Globalization;
    using System.Windows;

    /// <summary>
    /// Implements INotifyPropertychanged to notify
    /// </summary>
    public class FileData: INotifyPropertyChanged
    {
        /// <summary>
        /// Full path with '\\' separators; FileName and PathName both split it at the last
        /// backslash.
        /// </summary>
        private string mfilename;
        private readonly string mdigest;
        private int mfileAttributes;
        private long mfilesize;
        private readonly int mlistPos;
        private bool mIsSelected;
        private bool mFirstInSet;
        private bool mApplyStyling;

        // Give us a hook to the global data
        private static GlobalData myGlobals;

        /// <summary>
        /// Constructor should be the only public one
        /// </summary>
        /// <param name="name">File Path</param>
        /// <param name="digest">File Digest</param>
        /// <param name="size">File Size</param>
        /// <param name="attributes">File Attributes</param>
        /// <param name="count">Listbox count</param>
        /// <param name="first">First in a set</param>
        /// <param name="applyStyling">Should we apply fancy styling</param>
        public FileData(string name, string digest, long size, int attributes, int count, bool first, bool applyStyling)
		{
			mfilename=name;
			mdigest=digest;
            mfileAttributes = attributes;
            mfilesize = size;
            mFirstInSet = first;
            mApplyStyling = applyStyling;
            mlistPos = count;
		}

		/// <summary>
		/// Private so a FileData cannot be built without its name, digest and list position.
		/// </summary>
		private FileData()
		{}

        /// <summary>
        /// Set the global data
        /// </summary>
        /// <param name="globalData">Global data reference</param>
        public void SetGlobalData(GlobalData globalData)
        {
            // The field is static, so this call on any one instance sets the theme source for
            // every FileData; FileForegroundColor reads it on every get and throws if it was never
            // set.
            myGlobals = globalData;
        }

        /// <summary>
        /// Declare the event handler
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Handle the property changing event
        /// </summary>
        /// <param name="e">Property arguments</param>
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
			// The event is raised only when at least one handler is attached.
			if(null != PropertyChanged)
            {
				PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// Full filename - how we compare for uniqueness
        /// </summary>
        public string FullName
        {
            get { return mfilename; }
            set { mfilename = value; }
        }

        /// <summary>
        /// Just the file name, showing it indented if it's not the first in the group
        /// </summary>
        public string FileName
        {
            get
            {
                if (this.mFirstInSet || !mApplyStyling)
                {
                    // LastIndexOf gives -1 when there is no backslash, so the +1 makes Substring
                    // start at 0 and return the whole name.
                    return mfilename.Substring(mfilename.LastIndexOf('\\') + 1);
                }
                else
                {
                    // Nine leading spaces indent later members of a set under the first file;
                    // invariant culture is enough because only a string is inserted.
                    return string.Format(CultureInfo.InvariantCulture, "         {0}", mfilename.Substring(mfilename.LastIndexOf('\\') + 1));
                }
            }
        }

        /// <summary>
        /// Only the path of the file
        /// </summary>
        public string PathName
        {
            get
            {
                int sep = mfilename.LastIndexOf('\\');
                // An index of 2 or less is a root such as "C:\", so the backslash is kept:
                // "C:\a.txt" gives "C:\" while "C:\dir\a.txt" gives "C:\dir". With no backslash,
                // sep is -1 and the result is empty.
                if (sep > 2)
                {
                    return mfilename.Substring(0, sep);
                }
                else
                {
                    return mfilename.Substring(0, sep + 1);
                }
            }
        }
		
		/// <summary>
        /// The file size for display purposes
        /// </summary>
		public string DisplayFileSize
		{
			get
			{
                // Units pad to three characters ("B  ", "KB ") so the columns stay aligned.
                // Math.Round rounds halves to even, so 2560 bytes (2.5 KB) shows as "2 KB". Only
                // the GB branch keeps one decimal.
                if (mfilesize < 1024)
                {
                    return string.Format(CultureInfo.CurrentCulture, "{0} B  ", mfilesize);
                }
                else if (mfilesize < Utility.Meg)
                {
                    return string.Format(CultureInfo.CurrentCulture, "{0} KB ", System.Math.Round((double)mfilesize / 1024, 0));
                }
                else if (mfilesize < Utility.Gig)
                {
                    return string.Format(CultureInfo.CurrentCulture, "{0} MB ", System.Math.Round((double)mfilesize / Utility.Meg, 0));
                }
                else
                {
                    return string.Format(CultureInfo.CurrentCulture, "{0} GB ", System.Math.Round((double)mfilesize / Utility.Gig, 1));
                }
			}
		}
		
		/// <summary>
        /// File attributes
        /// </summary>
        public int FileAttributes
        {
            get { return mfileAttributes; }
            set { mfileAttributes = value; }
        }

        /// <summary>
        /// File size in bytes
        /// </summary>
        public long FileSize
        {
            get { return mfilesize; }
            set { mfilesize = value; }
        }

        /// <summary>
        /// ListBox index
        /// </summary>
        public int ListPosition
        {
            get { return mlistPos; }
        }

        /// <summary>
        /// Name of the file plus size / path depending on grouping
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (mFirstInSet || !mApplyStyling)
                {
                    if (mfilesize < 1024)
                    {
                        // {0,6} right-aligns the number in six characters. There is no GB branch
                        // here, so every size from Utility.Meg up is shown in MB.
                        return string.Format(CultureInfo.CurrentCulture, "{0,6} B    {1}", mfilesize, mfilename);
                    }
                    else if (mfilesize < Utility.Meg)
                    {
                        return string.Format(CultureInfo.CurrentCulture, "{0,6} KB   {1}", System.Math.Round((double)mfilesize / 1024, 0), mfilename);
                    }
                    else
                    {
                        return string.Format(CultureInfo.CurrentCulture, "{0,6} MB   {1}", System.Math.Round((double)mfilesize / Utility.Meg, 0), mfilename);
                    }
                }
                else
                {
                    if (mfilesize < 1024)
                    {
                        // Same layout as above, but with five extra spaces before the path so set
                        // members are indented.
                        return string.Format(CultureInfo.CurrentCulture, "{0,6} B        {1}", mfilesize, mfilename);
                    }
                    else if (mfilesize < Utility.Meg)
                    {
                        return string.Format(CultureInfo.CurrentCulture, "{0,6} KB       {1}", System.Math.Round((double)mfilesize / 1024, 0), mfilename);
                    }
                    else
                    {
                        return string.Format(CultureInfo.CurrentCulture, "{0,6} MB       {1}", System.Math.Round((double)mfilesize / Utility.Meg, 0), mfilename);
                    }
                }
            }
        }
		
		/// <summary>
		/// Is it selected?
		/// </summary>
		public bool FileSelected
		{
			get{ return mIsSelected; }
			set{ mIsSelected = value; }
		}
		
		/// <summary>
		/// Return the shortname of the file just deleted.
		/// </summary>
		/// <returns>Name of file</returns>
		public override string ToString()
		{
			// Returns the same text as DisplayName, so plain ListBox rendering matches the bound
			// display.
			return this.DisplayName;
		}

        /// <summary>
        /// Gets the digest of the file
        /// </summary>
        public string Digest
        {
            get { return mdigest; }
        }

        /// <summary>
        /// Is it the first file in a group of like files?
        /// </summary>
        public bool FirstInSet
        {
            get { return mFirstInSet; }
            // This is the only setter that raises PropertyChanged, and it raises it only for
            // "FirstInSet".
            set { mFirstInSet = value; OnPropertyChanged( new PropertyChangedEventArgs("FirstInSet")); }
        }

        /// <summary>
        /// Indicate that we apply styling to the list
        /// </summary>
        public bool ApplyStyling
        {
            get { return mApplyStyling; }
            set
            {
                mApplyStyling = value;
            }
        }

        /// <summary>
        /// Should we show the foreground as colored?
        /// </summary>
        public SolidColorBrush FileForegroundColor
        {
            get
            {
                // A new brush is built on every get. The EBlue theme uses its own colour scheme,
                // and every other theme shares the rules below.
                if (myGlobals.MyTheme == ThemeSelection.EBlue)
                {
                    if (mApplyStyling)
                    {
                        if (mFirstInSet)
                        {
                            // Dark green for this theme
                            return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF25C025"));
                        }

                        // Black for members of the set
                        return new SolidColorBrush(Colors.Black);
                    }

                    // White as a default for this theme
                    return new SolidColorBrush(Colors.White);
                }

                // Blue for the first in a set on the other themes
                if (mApplyStyling && mFirstInSet)
                {
                    return new SolidColorBrush(Colors.MediumBlue);
                }

                // Black for the other themes
                return new SolidColorBrush(Colors.Black);
            }
        }

        /// <summary>
        /// Should we show the background as colored?
        /// </summary>
        public SolidColorBrush FileBackgroundColor
        {
            get
            {
                // The first file of a set, and every row when styling is off, gets a transparent
                // background; only indented members are tinted by theme.
                if (mFirstInSet || !mApplyStyling)
                {
                    // Could have used white, but you know how this drives me insane (with white and black) and I
                    // have not had much luck trying to change colors in XAML for brushes, it seems to take c# code
                    return new SolidColorBrush(Colors.Transparent);
                }

                switch (myGlobals.MyTheme)
                {
                    case ThemeSelection.EBlack:
                        return new SolidColorBrush(Colors.LightGray);

                    case ThemeSelection.ESilver:
                        return new SolidColorBrush(Colors.White);

                    default:
                        return new SolidColorBrush(Colors.MintCream);
                }
            }
        }

        /// <summary>
        /// Should we use a larger font for the first in a set?
        /// </summary>
        public FontWeight ItemFontWeight
        {
            get
            {
                // Bold needs both styling on and first-in-set, matching the blue and green
                // foreground rule.
                if (mApplyStyling && mFirstInSet)
                {
                    return FontWeights.Bold;
                }
                
                return FontWeights.Normal;
            }
        }
	}
}
