namespace SyroMex
{
    public static class FileTypeArray
    {
        /// <summary>
        /// The FileTypes string
        /// </summary>
        private static string FileTypes;

        /// <summary>
        /// This toggles the characters in the FileTypes array, by default
        /// everything is "N", except for "O" - which is last searched as a catchall
        /// </summary>
        /// <param name="typeName"></param>
        public static void ToggleType(string typeName)
        {
            // Set a default
            if (FileTypes == null)
            {
                // The default list is "NO"; "O" stays last so it is searched last as the
                // catch-all.
                FileTypes = new string('N',1);
                FileTypes += "O";
            }
            
            // First off, do strings of this length have a match?
            for (int i = 0; i < FileTypes.Length; ++i)
            {
                if (FileTypes.Substring(i, 1) == typeName)
                {
                    FileTypes = FileTypes.Remove(i, 1);
                    return;
                }

                // The string is kept sorted by character: toggling "A" on "NO" inserts it to give
                // "ANO", toggling "A" again removes it, and toggling "P" appends it to give "NOP".
                // Only a one-character typeName can ever match and be removed, and an empty one
                // throws at typeName[0].
                if (typeName[0] < FileTypes[i])
                {
                    FileTypes = FileTypes.Insert(i, typeName);
                    return;
                }
            }

            // None found where we thought it would be
            FileTypes += typeName;
        }

        /// <summary>
        /// The actual file types property
        /// </summary>
        public static string SelectedFileTypes
        {
            get
            {
                if (FileTypes == null)
                {
                    // Same default as ToggleType, so reading before any toggle yields "NO".
                    FileTypes = new string('N',1);
                    FileTypes += "O";
                }

                return FileTypes;
            }
        }
    }
}
