/*
 * Tests whether a character's code falls in an inclusive numeric range, and reverses a string
 * whose first character does.
 */
using System.Linq;

public static class RTLHelper
{
    private const int FIRST_RTL_CHARACTER_NUMBER = 1488;

    private const int LAST_RTL_CHARACTER_NUMBER = 1791;

    public static bool IsRTLChar(char c)
    {
        return c >= FIRST_RTL_CHARACTER_NUMBER && c <= LAST_RTL_CHARACTER_NUMBER;
    }


    public static string ReverseIfRTL(string input)
    {
        if (string.IsNullOrEmpty(input) || !IsRTLChar(input[0]))
        {
            return input;
        }

        // Reversal works per UTF-16 code unit over the whole string.
        return new string(input.Reverse().ToArray());
    }
}
