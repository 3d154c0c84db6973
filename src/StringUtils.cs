/*
 * Static helpers that format numbers with K, M and B suffixes, parse such text back to an int, and
 * check strings against simple regular expressions for digits, phone numbers and email addresses.
 */
using System;
using System.Text.RegularExpressions;

public static class StringUtils
{
    /// <summary>
    /// Values up to 1000 print as whole numbers. Above that, the largest fitting unit is used with
    /// two decimals: 1500 gives 1.50K and 2500000 gives 2.50M. Only NaN reaches the throw, since
    /// every other value matches a branch.
    /// </summary>
    public static string GetNumStr(float num)
    {
        if (num <= 1000f)
            return num.ToString("0");
        else if (num > 1000000000f)
            return (num / 1000000000f).ToString("0.00") + "B";
        else if (num > 1000000f)
            return (num / 1000000f).ToString("0.00") + "M";
        else if (num > 1000f)
            return (num / 1000f).ToString("0.00") + "K";
        else
            throw new Exception("Too large num to show!:" + num);
    }

    public static int GetNumInt(string numStr)
    {
        int unit = 0;
        if (numStr.IndexOf("K") >= 0)
        {
            unit = 1000;
            numStr = numStr.Replace("K", string.Empty);
        }
        else if (numStr.IndexOf("M") >= 0)
        {
            unit = 1000000;
            numStr = numStr.Replace("M", string.Empty);
        }
        else if (numStr.IndexOf("B") >= 0)
        {
            unit = 1000000000;
            numStr = numStr.Replace("B", string.Empty);
        }
        else
            unit = 1;
        // The unit scales the parsed number, so 1.50K gives 1500. The first suffix found wins, and
        // text without a suffix is parsed as a plain number.
        return (int)(float.Parse(numStr) * unit);
    }

    /// <summary>
    /// 判断字符串是否为自然数
    /// </summary>
    public static bool IsNumber(string strInput)
    {
        // The * lets an empty string match.
        Regex rg = new Regex(@"^[0-9]*$");
        if (rg.IsMatch(strInput))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 判断手机号码是否正确
    /// </summary>
    public static bool IsPhoneNumber(string strInput)
    {
        Regex rg = new Regex(@"(^\d{11}$)|(^\d{8}$)");
        if (rg.IsMatch(strInput))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 判断邮件是否正确
    /// </summary>
    public static bool IsEmail(string strInput)
    {
        Regex rg = new Regex(@"^\s*([A-Za-z0-9_-]+(\.\w+)*@(\w+\.)+\w{2,5})\s*$");
        if (rg.IsMatch(strInput))
        {
            return true;
        }

        return false;
    }
}
