/*
 * Holds a GPS coordinate as three Rational parts, for hours or degrees, minutes and seconds, read
 * from 24 consecutive bytes, 8 per part. It formats them either with degree, minute and second
 * marks or with a caller-chosen separator.
 */
using System;

namespace Ralbevel.Util.GeoData
{
    internal sealed class GPSRational
    {
        private Rational _hours;

        private Rational _minutes;

        private Rational _seconds;

        public Rational Hours
        {
            get { return _hours; }
            set { _hours = value; }
        }

        public Rational Minutes
        {
            get { return _minutes; }
            set { _minutes = value; }
        }

        public Rational Seconds
        {
            get { return _seconds; }
            set { _seconds = value; }
        }

        /// <summary>
        /// The array needs at least 24 bytes; a shorter one makes Array.Copy throw
        /// ArgumentException, and bytes after the 24th are ignored.
        /// </summary>
        public GPSRational(byte[] bytes)
        {
            byte[] lHourBytes = new byte[8];
            byte[] lMinuteBytes = new byte[8];
            byte[] lSecondBytes = new byte[8];

            Array.Copy(bytes, 0, lHourBytes, 0, 8);
            Array.Copy(bytes, 8, lMinuteBytes, 0, 8);
            Array.Copy(bytes, 16, lSecondBytes, 0, 8);

            _hours = new Rational(lHourBytes);
            _minutes = new Rational(lMinuteBytes);
            _seconds = new Rational(lSecondBytes);
        }

        public override string ToString()
        {
            // Example: parts worth 52, 30 and 0 give 52° 30' 0" with the number format of the
            // current culture.
            return _hours.ToDouble() + "° " + _minutes.ToDouble() + "' " + _seconds.ToDouble() + "\"";
        }

        public string ToString(string separator)
        {
            // The same parts with ":" give "52:30:0", with no unit marks.
            return _hours.ToDouble() + separator + _minutes.ToDouble() + separator + _seconds.ToDouble();
        }
    }
}
