/*
 * Checks the size text of each band under the invariant culture, so the decimal point and
 * thousands separator don't depend on the machine.
 */
using System;
using System.Globalization;
using Xunit;

namespace SyroMex.Tests
{
    // Disk tooltips and file properties: each size band has its own format
    public class HogFormatTests : IDisposable
    {
        private const long MB = 1024 * 1024;
        private const long GB = 1024 * MB;
        private readonly CultureInfo culture = CultureInfo.CurrentCulture;

        public HogFormatTests()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        public void Dispose()
        {
            CultureInfo.CurrentCulture = culture;
        }

        /// <summary>
        /// One decimal below 10 MB and at 1 to 1.5 GB, whole units at 10 MB and 20 GB. 5 MB plus 3
        /// MB/10 is 5,557,452 bytes, just under 5.3 MB, and rounds to 5.3.
        /// </summary>
        [Theory]
        [InlineData(5 * MB + 3 * MB / 10, "5.3 MB")]
        [InlineData(10 * MB, "10 MB")]
        [InlineData(GB, "1.0 GB")]
        [InlineData(GB + GB / 2, "1.5 GB")]
        [InlineData(20 * GB, "20 GB")]
        public void SizeFFormatsEachBand(long size, string expected)
        {
            Assert.Equal(expected, HogFormat.SizeF(size));
        }

        /// <summary>
        /// The exact byte count follows after four spaces, in parentheses, with thousands
        /// separators.
        /// </summary>
        [Theory]
        [InlineData(5 * MB, "5.0 MB    (5,242,880 Bytes)")]
        [InlineData(10 * MB, "10 MB    (10,485,760 Bytes)")]
        [InlineData(GB, "1.0 GB    (1,073,741,824 Bytes)")]
        [InlineData(30 * GB, "30 GB    (32,212,254,720 Bytes)")]
        public void SizeWithBytesFormatsEachBand(long size, string expected)
        {
            Assert.Equal(expected, HogFormat.SizeWithBytes(size));
        }
    }
}
