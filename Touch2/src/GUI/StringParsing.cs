using System;

namespace GUI
{
    /// <summary>
    /// Reads dates and times typed by the user.
    /// </summary>
    public class StringParsing
    {
        /// <summary>
        /// Day, month and year, e.g. "24.12.2024" with '.' as delimiter; a two-digit year is
        /// taken as 20xx.
        /// </summary>
        public static DateTime StringToDate(string strDate, char chDelimiter)
        {
            int[] asdwParts = asdwParse(strDate, chDelimiter, 3);
            try
            {
                return new DateTime((asdwParts[2] < 100) ? 2000 + asdwParts[2] : asdwParts[2], asdwParts[1], asdwParts[0]);
            }
            catch (ArgumentException)
            {
                throw new InvalidStringException("Invalid date: " + strDate);
            }
        }

        /// <summary>
        /// Hours, minutes and seconds, e.g. "09:05:00" with ':' as delimiter; the seconds may be
        /// left out.
        /// </summary>
        public static DateTime StringToTime(string strTime, char chDelimiter)
        {
            string[] astrParts = strTime.Split(chDelimiter);
            int[] asdwParts = asdwParse((astrParts.Length == 2) ? strTime + chDelimiter + "0" : strTime, chDelimiter, 3);
            try
            {
                return new DateTime(1, 1, 1, asdwParts[0], asdwParts[1], asdwParts[2]);
            }
            catch (ArgumentException)
            {
                throw new InvalidStringException("Invalid time: " + strTime);
            }
        }

        private static int[] asdwParse(string strText, char chDelimiter, int sdwCount)
        {
            string[] astrParts = strText.Split(chDelimiter);
            int[] asdwParts = new int[sdwCount];
            if (astrParts.Length != sdwCount)
            {
                throw new InvalidStringException("Invalid number of parts: " + strText);
            }
            for (int sdwPart = 0; sdwPart < sdwCount; sdwPart++)
            {
                if (!int.TryParse(astrParts[sdwPart].Trim(), out asdwParts[sdwPart]))
                {
                    throw new InvalidStringException("Invalid number: " + astrParts[sdwPart]);
                }
            }
            return asdwParts;
        }
    }
}
