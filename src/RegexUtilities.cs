/*
 * Checks text against two fixed regexes: one for an email shape, and one for a name of at most ten
 * characters from the 一-龥 range, letters, digits or underscore.
 */
using System.Text.RegularExpressions;

public class RegexUtilities
{
    static string mail = @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$"; static string name = @"^[一-龥_a-zA-Z0-9]{0,10}$";
    public static bool IsEmail(string InputString)
    {
        if (InputString == string.Empty|| !Regex.IsMatch(InputString, mail))
            return false;
        return true;
    }

    public static bool IsName(string InputString)
    {
        // The name pattern accepts zero characters, so only this empty check rejects "".
        if (InputString == string.Empty || !Regex.IsMatch(InputString, name))
            return false;
        return true;
    }
}
