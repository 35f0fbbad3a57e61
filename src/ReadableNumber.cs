using System;
using System.Collections.Generic;
using System.Globalization;

public static class ReadableNumber
{
    public static int MaxNumberOfDigits = 308; //Max digits of a double

    /// <summary>
    /// Latin unit prefixes (1–9) and tens names (10–100). Counts that are not a multiple of ten
    /// join the two, e.g. 23 gives "tre" + "vigintillion".
    /// </summary>
    private static readonly Dictionary<int, string> NumberNames = new Dictionary<int, string>()
    {
        {1, "un"},
        {2, "duo"},
        {3, "tre"},
        {4, "quattuor"},
        {5, "quin"},
        {6, "sex"},
        {7, "septen"},
        {8, "octo"},
        {9, "novem"},
        {10, "decillion"},
        {20, "vigintillion"},
        {30, "trigintillion"},
        {40, "quadragintillion"},
        {50, "quinquagintillion"},
        {60, "sexagintillion"},
        {70, "septuagintillion"},
        {80, "octogintillion"},
        {90, "nonagintillion"},
        {100, "centillion"}
    };

    public static int GetNumberOfDigits(double number)
    {
        // double.MaxValue and infinity both map to 308, so Log10 never yields an infinite digit
        // count here.
        if (number >= double.MaxValue)
            return MaxNumberOfDigits;
        else
            return (int)Math.Floor(Math.Log10(number) + 1);
    }

    /// <summary>
    /// Breaks down a given number into more readable format - ex: 1,000,000 > 1 million
    /// </summary>
    public static string GetShortNumber(double number, string defaultFormat)
    {
        //Max value should be Centillion, the the highest attained value
        var minusSign = number < 0 ? "-" : string.Empty;
        // The sign is kept aside so Log10 below always gets a non-negative value.
        number = Math.Abs(number);

        // Below one million the number is printed in full with separators and defaultFormat is
        // ignored, e.g. 999999 gives "999,999".
        if (number < 1000000)
        {
            defaultFormat = "{0:n0}";
            return minusSign + String.Format(CultureInfo.InvariantCulture, defaultFormat, number);
        }

        string finalString = string.Empty;
        // Example: 1,234,567 has 7 digits. (7-3)/3 truncates to 1 and the remainder is 1, so the
        // exponent is 6: 1.234567 MILLION.
        var numberOfDigits = Math.Floor(Math.Log10(number) + 1);
        
        //Checks hybrid to identify how many 0set amount, if x.0 or x.00. fractions, continue using it until the next step for more readable number format
        int setsOf0Amount = (int)((numberOfDigits - 3) / 3);
        // Digit counts of 9, 12, ... would land one group too high; 100,000,000 (9 digits) gives 2
        // minus 1, so 100 MILLION.
        if ((numberOfDigits - 3) % 3 == 0)
            setsOf0Amount--;

        //Multiplies to get our exponent of 10
        int exponentOf10 = (3 * (setsOf0Amount + 1));
        double shortenedNumber = number / Math.Pow(10, exponentOf10);

        try
        {
            // This lookup only checks that a name exists. Its result is discarded, and a count
            // with no table entry prints INFINITY.
            GetNumberName(setsOf0Amount).ToUpper();
        }
        catch (KeyNotFoundException)
        {
            return "INFINITY";
        }

        // "1.004 million" rounds to no fraction and prints "1 MILLION". "1.25 million" keeps
        // defaultFormat.
        finalString = minusSign + string.Format(CultureInfo.InvariantCulture, NumberHasFraction(shortenedNumber) ? defaultFormat : "{0:n0}", shortenedNumber) + " " + GetNumberName(setsOf0Amount).ToUpper();
        return finalString;
    }

    private static bool NumberHasFraction(double number)
    {
        // Rounded to two places so floating-point noise below 0.005 is not treated as a fraction.
        number = Math.Round(number, 2);
        return (number - Math.Floor(number)) > 0;
    }

    private static string GetNumberName(int setsOf0Amount)
    {
        //million through nonillion have special names
        if (setsOf0Amount < 10)
        {
            switch (setsOf0Amount)
            {
                case 1:
                    return "million";
                case 2:
                    return "billion";
                case 3:
                    return "trillion";
                case 4:
                    return "quadrillion";
                case 5:
                    return "quintillion";
                case 6:
                    return "sextillion";
                case 7:
                    return "septillion";
                case 8:
                    return "octillion";
                case 9:
                    return "nonillion";
            }
        }

        //both 10 and 100 amounts are in data
        if (setsOf0Amount % 10 == 0)
            return NumberNames[setsOf0Amount];

        // e.g. 34 gives "quattuor" + "trigintillion".
        return NumberNames[setsOf0Amount % 10] + NumberNames[setsOf0Amount - (setsOf0Amount % 10)];
    }
}
