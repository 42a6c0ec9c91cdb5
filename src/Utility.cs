/*
 * Static helpers that test strings against regular expressions, including a loose web-address
 * pattern.
 */
using System;
using System.Text.RegularExpressions;

/**
 * @function:Common Utility
 */
public class Utility
{
    /**
    * Check if it is a url address format
    */
    public static bool CheckIsUrlFormat(string strValue)
    {
        return CheckIsFormat("(http://)?([\\w-]+\\.)+[\\w-]+(/[\\w- ./?%&=]*)?", strValue);
    }

    #region Regex
    /**
     * 匹配字符格式zh-cn
     */
    public static bool CheckIsFormat(string strRegex, string strValue)
    {
        // Null, empty or whitespace-only input returns false without running the regex.
        if (strValue != null && strValue.Trim() != string.Empty)
        {
            Regex re = new Regex(strRegex);
            return re.IsMatch(strValue);
        }
        else return false;
    }

    #endregion
}
