/*
 * Stands in for the RTLService right-to-left text library (RTLService.RTL): GetText lays the text out
 * for display right to left by reversing its characters; the other options do not change this plain
 * layout.
 */
using System;

namespace RTLService
{
    public static class RTL
    {
        public enum NumberFormat { LOCALE }

        public static string GetText(string text, NumberFormat numberFormat, bool option, int lineLength)
        {
            char[] chars = text.ToCharArray();
            Array.Reverse(chars);
            return new string(chars);
        }
    }
}
