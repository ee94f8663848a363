/*
 * Keeps decimal numbers of any size as strings and does exact arithmetic on them through
 * BigInteger. Parse turns a string into an integer value and a scale, which is the count of digits
 * after the point. Add and IsBiggerOrEqualThan raise both operands to the larger scale before they
 * add or compare. Format turns a value and scale back into text. Mul and ToScientific return whole
 * numbers only.
 */
using System.Globalization;
using System.Numerics;

/// <summary>
/// Decimal strings of any size, such as learning points and costs.
/// </summary>
public static class BigDecimal
{
    public static string Add(string a, string b)
    {
        var x = Parse(a);
        var y = Parse(b);
        // Example: "1.5" + "2.25" parses to (15, 1) and (225, 2), so the scale is 2. The sum is
        // 150 + 225 = 375, which Format prints as "3.75".
        int scale = System.Math.Max(x.scale, y.scale);
        return Format(Rescale(x, scale) + Rescale(y, scale), scale);
    }

    public static bool IsBiggerOrEqualThan(string a, string b)
    {
        var x = Parse(a);
        var y = Parse(b);
        int scale = System.Math.Max(x.scale, y.scale);
        return Rescale(x, scale) >= Rescale(y, scale);
    }

    /// <summary>
    /// The product as a whole number: rounded when round, else the decimals are cut off.
    /// </summary>
    public static string Mul(string a, string b, bool round)
    {
        var x = Parse(a);
        var y = Parse(b);
        var product = x.value * y.value;
        var unit = BigInteger.Pow(10, x.scale + y.scale);
        // Example with round: "1.5" * "2.5" gives product 375 and unit 100, so whole is 3 and rest
        // is 75. Because 75 * 2 >= 100, the result becomes "4". DivRem truncates toward zero and
        // the rest takes the product's sign, so "-1.5" * "2.5" rounds to "-4".
        var whole = BigInteger.DivRem(product, unit, out var rest);
        if (round && BigInteger.Abs(rest) * 2 >= unit)
            whole += product.Sign;
        return whole.ToString();
    }

    /// <summary>
    /// Below a million the whole number; above, a short form such as "1.23e7".
    /// </summary>
    public static string ToScientific(string value)
    {
        var x = Parse(value);
        // The division truncates toward zero, so "-1234567.9" becomes -1234567 before its digits
        // are counted.
        var whole = BigInteger.Divide(x.value, BigInteger.Pow(10, x.scale));
        string digits = BigInteger.Abs(whole).ToString();
        if (digits.Length <= 6)
            return whole.ToString();
        string sign = whole.Sign < 0 ? "-" : "";
        // At least 7 digits remain here, so taking two digits after the first is in range.
        // Example: "12345678" gives "1.23e7"; the later digits are cut off, not rounded.
        return $"{sign}{digits[0]}.{digits.Substring(1, 2)}e{digits.Length - 1}";
    }

    private static (BigInteger value, int scale) Parse(string text)
    {
        // A null or blank string parses as zero.
        text = (text ?? "").Trim();
        int exponent = 0;
        int e = text.IndexOfAny(new[] { 'e', 'E' });
        if (e >= 0)
        {
            exponent = int.Parse(text.Substring(e + 1), CultureInfo.InvariantCulture);
            text = text.Substring(0, e);
        }
        bool negative = text.StartsWith("-");
        text = text.TrimStart('-', '+');
        int scale = 0;
        int dot = text.IndexOf('.');
        if (dot >= 0)
        {
            scale = text.Length - dot - 1;
            text = text.Remove(dot, 1);
        }
        var value = text.Length == 0 ? BigInteger.Zero : BigInteger.Parse(text, CultureInfo.InvariantCulture);
        // A positive exponent lowers the scale. Example: "1.2e3" is 12 at scale 1, which becomes
        // scale -2, so the value is multiplied up to 1200 at scale 0. The scale is never negative
        // after this step.
        scale -= exponent;
        if (scale < 0)
        {
            value *= BigInteger.Pow(10, -scale);
            scale = 0;
        }
        return (negative ? -value : value, scale);
    }

    private static BigInteger Rescale((BigInteger value, int scale) x, int scale)
    {
        return x.value * BigInteger.Pow(10, scale - x.scale);
    }

    private static string Format(BigInteger value, int scale)
    {
        // Trailing zeros after the point are stripped. Example: 1230 at scale 3 becomes 123 at
        // scale 2, giving "1.23".
        while (scale > 0 && value % 10 == 0)
        {
            value /= 10;
            scale--;
        }
        if (scale == 0)
            return value.ToString();
        // Padding to scale + 1 digits keeps a leading zero. Example: 5 at scale 2 pads to "005"
        // and prints "0.05".
        string digits = BigInteger.Abs(value).ToString().PadLeft(scale + 1, '0');
        return (value.Sign < 0 ? "-" : "") + digits.Insert(digits.Length - scale, ".");
    }
}
