using System;
using ConversionCollection.Exceptions;

namespace ConversionCollection
{
    /// <summary>
    /// Conversions between .NET types and KNX datapoint types.
    /// </summary>
    public static class TypeConversion
    {
        /// <summary>
        /// DPT 10 time of day, least significant byte first: seconds, minutes, then weekday
        /// (1 = Monday .. 7 = Sunday) in bits 5-7 and hour in bits 0-4. The bus order is the
        /// reverse.
        /// </summary>
        public static byte[] abDateTimeToDPT10(DateTime stDateTime)
        {
            int sdwDayOfWeek = (stDateTime.DayOfWeek == DayOfWeek.Sunday) ? 7 : (int)stDateTime.DayOfWeek;
            return new byte[] { (byte)stDateTime.Second, (byte)stDateTime.Minute, (byte)((sdwDayOfWeek << 5) | stDateTime.Hour) };
        }

        /// <summary>
        /// Reads a DPT 10 time of day in the order of <see cref="abDateTimeToDPT10"/>; only hour,
        /// minute and second of the result are meaningful.
        /// </summary>
        public static DateTime stDPT10ToDateTime(byte[] abValue)
        {
            try
            {
                return new DateTime(1, 1, 1, abValue[2] & 0x1F, abValue[1] & 0x3F, abValue[0] & 0x3F);
            }
            catch (Exception clException)
            {
                throw new ConversionCollectionException("Invalid DPT 10 time of day.", clException);
            }
        }

        /// <summary>
        /// DPT 11 date in bus order: day, month, year (0..89 = 2000..2089, 90..99 = 1990..1999).
        /// </summary>
        public static byte[] abDateTimeToDPT11(DateTime stDateTime)
        {
            return new byte[] { (byte)stDateTime.Day, (byte)stDateTime.Month, (byte)(stDateTime.Year % 100) };
        }

        /// <summary>
        /// Reads a DPT 11 date in bus order.
        /// </summary>
        public static DateTime stDPT11ToDateTime(byte[] abValue)
        {
            try
            {
                int sdwYear = abValue[2] & 0x7F;
                return new DateTime((sdwYear < 90 ? 2000 : 1900) + sdwYear, abValue[1] & 0x0F, abValue[0] & 0x1F);
            }
            catch (Exception clException)
            {
                throw new ConversionCollectionException("Invalid DPT 11 date.", clException);
            }
        }

        /// <summary>
        /// DPT 9 two-byte float in bus order: 0.01 * mantissa * 2^exponent, with the sign in bit
        /// 15, the exponent in bits 11-14 and the mantissa's low 11 bits in bits 0-10.
        /// </summary>
        public static byte[] abDoubleToByteArray(double dValue)
        {
            double dMantissa = dValue * 100;
            int sdwExponent = 0;
            while (dMantissa < -2048 || dMantissa > 2047)
            {
                dMantissa /= 2;
                sdwExponent++;
            }
            int sdwValue = ((int)Math.Round(dMantissa) & 0x87FF) | (sdwExponent << 11);
            return new byte[] { (byte)(sdwValue >> 8), (byte)sdwValue };
        }
    }
}
