/*
 * Checks the three disk selections, each a string of drive letters: a toggled name adds or removes
 * its first letter, kept in letter order, only in the list its second character picks. Dispose
 * puts each list back as it was before the test.
 */
using System;
using System.Reflection;
using Xunit;

namespace SyroMex.Tests
{
    // Disk buttons and Ctrl+letter: "^" picks the Large Files disks, "&" the Duplicate Files disks, "$" the Clean Up disks
    public class DiskArrayTests : IDisposable
    {
        private readonly string[] saved = Selected();

        public void Dispose()
        {
            // Restores through the private fields, in the same order that Selected reads them.
            string[] fields = { "Disks", "DupeDisks", "CleanDisks" };
            for (int i = 0; i < fields.Length; i++)
                typeof(DiskArray).GetField(fields[i], BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, saved[i]);
        }

        private static string[] Selected()
        {
            return new[] { DiskArray.SelectedDisks, DiskArray.SelectedDupeDisks, DiskArray.SelectedCleanDisks };
        }

        [Theory]
        [InlineData('^', 0)]
        [InlineData('&', 1)]
        [InlineData('$', 2)]
        public void ToggleInsertsInOrderAndRemovesInItsOwnListOnly(char list, int index)
        {
            string[] expected = Selected();

            DiskArray.ToggleDisk("E" + list);
            DiskArray.ToggleDisk("D" + list);
            DiskArray.ToggleDisk("A" + list);
            // C is never toggled here, so ACDE requires C to be selected beforehand and A, D and E
            // not to be.
            Assert.Equal("ACDE", Selected()[index]);

            DiskArray.ToggleDisk("D" + list);
            DiskArray.ToggleDisk("C" + list);
            expected[index] = "AE";
            Assert.Equal(expected, Selected());
        }

        [Theory]
        [InlineData(null)]
        [InlineData("D")]
        public void NullAndOneLetterNamesChangeNothing(string name)
        {
            string[] before = Selected();
            // Without a second character there is no list to pick, so nothing changes.
            DiskArray.ToggleDisk(name);
            Assert.Equal(before, Selected());
        }
    }
}
