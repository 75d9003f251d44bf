// BigNumber: the game's own big-number value (gold, HP, damage), able to grow far past double's range.
#nullable enable
using System;
using System.Globalization;
using System.Linq;

/// <summary>
/// A signed value m * 10^e. While |value| &lt; 1e300 it is stored exactly as a plain double in
/// <c>m</c> with <c>e == 0</c>, so everyday amounts behave exactly like double arithmetic (whole
/// numbers stay exact up to 2^53). Larger values keep a mantissa 1 &lt;= |m| &lt; 10 and an exponent
/// e &gt;= 300. Every value has one form, so equal values have equal fields.
/// Values too small for a double (below about 1e-308) become 0. NaN and infinity cannot be
/// stored: converting them throws OverflowException, like decimal. Dividing by zero gives zero
/// (a ratio against nothing, such as kills per second before any enemy was seen). default(BigNumber)
/// is zero and prints "0".
/// </summary>
public struct BigNumber : IComparable<BigNumber>, IEquatable<BigNumber>
{
    const double Limit = 1e300;     // smallest magnitude kept in mantissa/exponent form
    const long BigExp = 300;        // log10(Limit)
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly double[] Pow10Table = Enumerable.Range(0, 309).Select(n => double.Parse("1e" + n, Inv)).ToArray();
    static readonly string[] SmallUnits = { "", "K", "M", "B", "T" };

    readonly double m;  // the value itself when e == 0, otherwise the mantissa
    readonly long e;    // base-10 exponent: 0, or >= 300

    BigNumber(double m, long e) { this.m = m; this.e = e; }

    bool IsZero => m == 0;

    // Mantissa in [1, 10) and exponent of a non-zero value.
    (double mant, long exp) Parts => e != 0 ? (m, e) : Split(m);

    static double Pow10(long n) => n > 308 ? double.PositiveInfinity : Pow10Table[n];

    // v * 10^n. Uses only non-negative powers, which are exact up to 1e22.
    static double Scale(double v, long n) => n >= 0 ? v * Pow10(n) : v / Pow10(-n);

    // Splits a finite non-zero double into a mantissa in [1, 10) and a base-10 exponent.
    static (double mant, long exp) Split(double d)
    {
        double a = Math.Abs(d);
        if (a >= 1 && a < 10) return (d, 0);
        if (a < 1e-290) { var (sm, sx) = Split(d * 1e300); return (sm, sx - 300); }
        long x = (long)Math.Floor(Math.Log10(a));
        double mant = Scale(d, -x);
        if (Math.Abs(mant) >= 10) { mant /= 10; x++; }
        else if (Math.Abs(mant) < 1) { mant *= 10; x--; }
        return (mant, x);
    }

    static BigNumber FromDouble(double d)
    {
        if (!double.IsFinite(d)) throw new OverflowException("BigNumber cannot hold " + d.ToString(Inv) + ".");
        if (d == 0) return default;     // also turns -0.0 into 0
        if (Math.Abs(d) < Limit) return new BigNumber(d, 0);
        var (mant, exp) = Split(d);
        return new BigNumber(mant, exp);
    }

    // Normalises mant * 10^exp into the canonical form.
    static BigNumber Make(double mant, long exp)
    {
        if (exp == 0 || mant == 0 || !double.IsFinite(mant)) return FromDouble(mant);
        var (mm, x) = Split(mant);
        exp += x;
        return exp < BigExp ? FromDouble(Scale(mm, exp)) : new BigNumber(mm, exp);
    }

    public static implicit operator BigNumber(double d) => FromDouble(d);

    /// <summary>The value as a double; ±infinity beyond double's range.</summary>
    public static explicit operator double(BigNumber b) => b.e == 0 ? b.m : Scale(b.m, b.e);

    /// <summary>Parses the output of <see cref="ToStringForSave"/> (a plain number is also accepted).</summary>
    public static explicit operator BigNumber(string s) => Parse(s);

    public static BigNumber Parse(string s)
    {
        int i = s.IndexOf(':');
        if (i < 0) return double.Parse(s, NumberStyles.Float, Inv);
        return Make(double.Parse(s.Substring(0, i), NumberStyles.Float, Inv),
                    long.Parse(s.Substring(i + 1), NumberStyles.Integer, Inv));
    }

    public static BigNumber operator -(BigNumber a) => a.e == 0 ? FromDouble(-a.m) : new BigNumber(-a.m, a.e);

    public static BigNumber operator +(BigNumber a, BigNumber b)
    {
        if (a.e == 0 && b.e == 0) return FromDouble(a.m + b.m);    // both below 1e300: the sum is finite
        if (a.IsZero) return b;
        if (b.IsZero) return a;
        var (am, ax) = a.Parts;
        var (bm, bx) = b.Parts;
        if (ax < bx) { (am, ax, bm, bx) = (bm, bx, am, ax); }
        return Make(am + Scale(bm, bx - ax), ax);   // a far smaller operand scales to nothing
    }

    public static BigNumber operator -(BigNumber a, BigNumber b) => a + (-b);

    public static BigNumber operator *(BigNumber a, BigNumber b)
    {
        if (a.e == 0 && b.e == 0)
        {
            double p = a.m * b.m;
            if (!double.IsInfinity(p)) return FromDouble(p);
        }
        if (a.IsZero || b.IsZero) return default;
        var (am, ax) = a.Parts;
        var (bm, bx) = b.Parts;
        return Make(am * bm, ax + bx);
    }

    public static BigNumber operator /(BigNumber a, BigNumber b)
    {
        if (b.IsZero) return default;
        if (a.e == 0 && b.e == 0)
        {
            double q = a.m / b.m;
            if (!double.IsInfinity(q)) return FromDouble(q);
        }
        if (a.IsZero) return default;
        var (am, ax) = a.Parts;
        var (bm, bx) = b.Parts;
        return Make(am / bm, ax - bx);
    }

    public int CompareTo(BigNumber o)
    {
        if (e == 0 && o.e == 0) return m.CompareTo(o.m);
        int s = Math.Sign(m), so = Math.Sign(o.m);
        if (s != so) return s.CompareTo(so);
        // Same sign, at least one in big form: a larger exponent means a larger magnitude.
        return e != o.e ? s * e.CompareTo(o.e) : m.CompareTo(o.m);
    }

    public bool Equals(BigNumber o) => m == o.m && e == o.e;
    public override bool Equals(object? obj) => obj is BigNumber b && Equals(b);
    public override int GetHashCode() => HashCode.Combine(m, e);

    public static bool operator ==(BigNumber a, BigNumber b) => a.Equals(b);
    public static bool operator !=(BigNumber a, BigNumber b) => !a.Equals(b);
    public static bool operator <(BigNumber a, BigNumber b) => a.CompareTo(b) < 0;
    public static bool operator >(BigNumber a, BigNumber b) => a.CompareTo(b) > 0;
    public static bool operator <=(BigNumber a, BigNumber b) => a.CompareTo(b) <= 0;
    public static bool operator >=(BigNumber a, BigNumber b) => a.CompareTo(b) >= 0;

    /// <summary>
    /// Display form. Below 1000 the whole part ("0", "14", "999", "-5"). From 1000 on three
    /// significant digits, truncated, with a unit: "1.00K", "12.3K", "123M", then B, T, aa, ab, ...
    /// zz, aaa, ... A negative value gets a leading "-".
    /// </summary>
    public override string ToString()
    {
        if (e == 0 && Math.Abs(m) < 1000) return ((long)m).ToString(Inv);
        var (mant, exp) = Parts;
        long lead = (long)Math.Floor(Math.Abs(mant) * 100 + 1e-9);  // 100..999; the 1e-9 absorbs binary noise
        if (lead >= 1000) { lead /= 10; exp++; }
        string digits = lead.ToString(Inv);
        int intLen = (int)(exp % 3) + 1;
        string num = intLen == 3 ? digits : digits.Substring(0, intLen) + "." + digits.Substring(intLen);
        return (mant < 0 ? "-" : "") + num + Unit(exp / 3);
    }

    // Unit for 10^(3g): "", K, M, B, T, then aa..zz, aaa..zzz, ...
    static string Unit(long g)
    {
        if (g < SmallUnits.Length) return SmallUnits[g];
        long i = g - SmallUnits.Length, count = 26 * 26;
        int len = 2;
        while (i >= count && len < 12) { i -= count; count *= 26; len++; }
        var c = new char[len];
        for (int k = len - 1; k >= 0; k--, i /= 26) c[k] = (char)('a' + i % 26);
        return new string(c);
    }

    /// <summary>Lossless invariant text "mantissa:exponent" (value = mantissa * 10^exponent).</summary>
    public string ToStringForSave() => m.ToString("R", Inv) + ":" + e.ToString(Inv);
}
