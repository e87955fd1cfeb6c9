namespace SyroMex
{
    /// <summary>
    /// The background worker thread includes a custom parameter that is set from the main thread
    /// and accessed as the background thread iterates the files. This is done to allow termination
    /// of the scan loop from the UI in the event the user wants to stop the scan
    /// </summary>
    public class GlobalData
    {
        // The selected theme
        private ThemeSelection savedTheme;

        /// <summary>
        /// Find count - this is the one we show the user
        /// </summary>
        public int FoundCount { get; set; }

        /// <summary>
        /// How many files did we look at? 
        /// </summary>
        public long ScannedCount { get; set; }

        /// <summary>
        /// Scan aborted by user? 
        /// </summary>
        public bool Aborted { get; set; }

        /// <summary>
        /// Were a valid email address and key entered in the activation dialog?
        /// </summary>
        public bool Validated { get; set; }

        /// <summary>
        /// Unique file counter - we only add this to the listbox if it's unique
        /// </summary>
        public long UniqueCount;

        /// <summary>
        /// Which theme are we using?
        /// </summary>
        public ThemeSelection MyTheme
        {
            // FileData reads this theme through the static reference set by SetGlobalData to
            // choose its foreground and background brushes, so changing it alters every list
            // item's colours.
            get { return savedTheme; }
            set { savedTheme = value; }
        }
    }
}
