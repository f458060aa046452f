/*
 * String helpers that split PascalCase names with a separator, add English ordinal suffixes, and
 * offer IsNullOrEmpty as an extension method.
 */
using System;
using System.Text;

public static class StringUtil
{
    //all uppercase chars considered for separator insertion
    private static readonly string UPPERCASE_CHARACTER_SET = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

    /// <summary>
    /// Insert separator before uppercase character
    /// </summary>
    public static string InsertCharacterBeforeCaps(string itemName, string separator)
    {
        StringBuilder builder = new StringBuilder();

        int lastCapsIndex = 0;

        // Starting at 1 means the first character never gets a separator. Example: "MyItemName"
        // with "-" appends "My" at index 2 and "Item" at index 6, then "Name", giving
        // "My-Item-Name". Only A to Z count as capitals.
        for(int charIndex = 1; charIndex < itemName.Length; charIndex ++)
        {
            //uppercase character considered for separator insertion
            if (UPPERCASE_CHARACTER_SET.Contains(itemName[charIndex]))
            {
                builder.Append(itemName.Substring(lastCapsIndex, charIndex - lastCapsIndex));
                builder.Append(separator);
                lastCapsIndex = charIndex;
            }
        }

        // Appends the tail after the last capital. An empty string skips the loop and yields "".
        builder.Append(itemName.Substring(lastCapsIndex, itemName.Length - lastCapsIndex));

        return builder.ToString();
    }

    /// <summary>
    /// Zero and negatives get no suffix.
    /// </summary>
    public static string AddOrdinalToNumber(int num)
    {
        if(num <= 0) return num.ToString();

        // Checked before the last digit so that 11, 12 and 13 take "th": 111 gives "111th", while
        // 21 gives "21st" and 102 gives "102nd".
        switch(num % 100)
        {
            case 11:
            case 12:
            case 13:
                return num + "th";
        }

        switch(num % 10)
        {
            case 1:
                return num + "st";
            case 2:
                return num + "nd";
            case 3:
                return num + "rd";
            default:
                return num + "th";
        }
    }

    public static bool IsNullOrEmpty(this string text)
    {
        // Being an extension method, it can be called on a null reference and then returns true.
        return String.IsNullOrEmpty(text);
    }
}
