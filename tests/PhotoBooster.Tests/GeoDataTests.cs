/*
 * Checks that GPSRational turns 24 bytes holding three EXIF RATIONALs into a
 * degrees-minutes-seconds string under a fixed culture.
 */
using System;
using System.Globalization;
using System.Threading;
using Ralbevel.Util.GeoData;
using Xunit;

namespace PhotoBooster.Tests
{
    public class GeoDataTests
    {
        private static void PutRational(byte[] bytes, int offset, uint numerator, uint denominator)
        {
            // Numerator comes first, then denominator, each as four bytes in the host's byte
            // order, so one rational fills eight bytes.
            BitConverter.GetBytes(numerator).CopyTo(bytes, offset);
            BitConverter.GetBytes(denominator).CopyTo(bytes, offset + 4);
        }

        [Fact]
        public void GpsValueReadsAsDegreesMinutesSeconds()
        {
            // 52 deg 31 min 12.5 sec, as EXIF stores a latitude: three RATIONALs
            byte[] bytes = new byte[24];
            PutRational(bytes, 0, 52, 1);
            PutRational(bytes, 8, 31, 1);
            // 3000000125 / 240000010 is exactly 12.5, and the numerator is above int.MaxValue, so
            // a signed read would not give 12.5.
            PutRational(bytes, 16, 3000000125, 240000010);

            CultureInfo previous = Thread.CurrentThread.CurrentCulture;
            // Pins the decimal separator to a period; the finally block restores the thread's
            // culture for later tests.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                Assert.Equal("52° 31' 12.5\"", new GPSRational(bytes).ToString());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = previous;
            }
        }
    }
}
