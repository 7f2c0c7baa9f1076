using System;

namespace Ralbevel.Util.GeoData
{
    /// <summary>
    /// An EXIF RATIONAL: numerator and denominator, each an unsigned 32-bit little-endian value.
    /// </summary>
    internal sealed class Rational
    {
        private uint _numerator;

        private uint _denominator;

        /// <summary>
        /// Reads the numerator from bytes 0-3 and the denominator from bytes 4-7.
        /// </summary>
        public Rational(byte[] bytes)
        {
            _numerator = (uint)(bytes[0] | bytes[1] << 8 | bytes[2] << 16 | bytes[3] << 24);
            _denominator = (uint)(bytes[4] | bytes[5] << 8 | bytes[6] << 16 | bytes[7] << 24);
        }

        public double ToDouble()
        {
            return (double)_numerator / _denominator;
        }
    }
}
