/*
 * Helpers for counting an enum's names, picking the numerically larger or smaller of two number
 * strings, and rounding a double to one decimal.
 */
using System;

/// <summary>
/// 跟枚举有关的操对象
/// </summary>
public static class EnumExtension
{
    /// <summary>
    /// 获取枚举的总长度
    /// </summary>
    public static int GetEnumLength(Type e)
    {
        return Enum.GetNames(e).Length;
    }
}
public static class MathfExtension
{
    /// <summary>
    /// 取最大值
    /// </summary>
    public static string Max(this string s1, string s2)
    {
        // The strings are compared as parsed ints, so "5".Max("12") returns "12"; on a tie, s2 is
        // returned.
        if (s1.TryParseInt() <= s2.TryParseInt())
        {
            return s2;
        }
        return s1;
    }
    /// <summary>
    /// 取最小值
    /// </summary>
    public static string Min(this string s1, string s2)
    {
        if (s1.TryParseInt() >= s2.TryParseInt())
        {
            return s2;
        }
        return s1;
    }
    public static double Value_F1(this double value)
    {
        // Formats with one decimal and parses the result back, so 3.14159 becomes 3.1.
        return TryParseExtension.TryParseDouble(string.Format("{0:F1}", value));
    }
}
