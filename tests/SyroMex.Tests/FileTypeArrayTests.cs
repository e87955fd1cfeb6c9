/*
 * Checks the file type and category selection, a string of one-letter codes kept in letter order.
 * Each test starts from the default and puts the saved field back afterwards.
 */
using System;
using System.Reflection;
using Xunit;

namespace SyroMex.Tests
{
    // File type (Normal, System, Hidden, Read-only) and category (Orphan, Temp, Backup) buttons
    public class FileTypeArrayTests : IDisposable
    {
        private static readonly FieldInfo FileTypes = typeof(FileTypeArray).GetField("FileTypes", BindingFlags.NonPublic | BindingFlags.Static);
        private readonly object saved = FileTypes.GetValue(null);

        public FileTypeArrayTests()
        {
            // With the field null, the selection falls back to its default, NO.
            FileTypes.SetValue(null, null);
        }

        public void Dispose()
        {
            FileTypes.SetValue(null, saved);
        }

        [Fact]
        public void StartsWithNormalAndOrphan()
        {
            Assert.Equal("NO", FileTypeArray.SelectedFileTypes);
        }

        [Fact]
        public void ToggleInsertsInOrderAndRemovesOnSecondToggle()
        {
            FileTypeArray.ToggleType("T");
            FileTypeArray.ToggleType("H");
            FileTypeArray.ToggleType("B");
            // T, H and B join N and O and are sorted into BHNOT; toggling N and H a second time
            // then removes them.
            Assert.Equal("BHNOT", FileTypeArray.SelectedFileTypes);

            FileTypeArray.ToggleType("N");
            FileTypeArray.ToggleType("H");
            Assert.Equal("BOT", FileTypeArray.SelectedFileTypes);
        }
    }
}
