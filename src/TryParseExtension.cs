/*
 * Lenient parsing: numbers that fail to parse come back as 0, and server replies are cut down to
 * their number.
 */
using System;
using System.Text;

public static class TryParseExtension
{
    public static int TryParseInt(this string s)
    {
        int value;
        int.TryParse(s, out value);
        return value;
    }

    public static double TryParseDouble(string s)
    {
        double value;
        double.TryParse(s, out value);
        return value;
    }

    /// <summary>
    /// Keeps only the digits and the decimal point, e.g. {"data":1766050000000} gives 1766050000000.
    /// </summary>
    public static string AutoCheckString(string s)
    {
        StringBuilder sb = new StringBuilder();
        foreach (char c in s)
        {
            if (char.IsDigit(c) || c == '.')
            {
                sb.Append(c);
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Rounds to the given number of decimals, e.g. 3.14159 with 1 gives 3.1.
    /// </summary>
    public static float GetFloat(float value, int digits)
    {
        return (float)Math.Round(value, digits);
    }

    public static bool IsNullOrEmpty(this string s)
    {
        return string.IsNullOrEmpty(s);
    }
}
