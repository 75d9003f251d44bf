/*
 * Tests BigNumber, a number type whose arithmetic, comparisons and conversions keep working far
 * beyond the range of double. The facts cover sums and ratios of huge values, ordering across
 * signs and magnitudes, the short display form with K, M, B and letter units, and a save string
 * that must read back to an equal value under any culture.
 */
using System;
using System.Globalization;
using Xunit;

namespace Game.Tests;

public class BigNumberTests
{
    /// <summary>
    /// The product is taken in BigNumber because the double product 1e300 * 1e300 would already be
    /// infinity.
    /// </summary>
    static readonly BigNumber Huge = (BigNumber)1e300 * 1e300;  // 1e600, far past double

    [Fact]
    public void Arithmetic_WorksAcrossMagnitudes()
    {
        BigNumber a = 1e300;
        Assert.Equal(a, Huge / a);
        Assert.Equal(1.0, (double)(Huge / Huge));
        Assert.Equal(0.75, (double)((Huge * 3) / (Huge * 4)));     // ratio of two huge values
        Assert.Equal(double.PositiveInfinity, (double)Huge);
        Assert.Equal(1e20, (double)((BigNumber)1e20 + 1));         // the tiny addend is lost, not the big value
        Assert.Equal(Huge, Huge + 1);
        // Adding 1 and then taking it away leaves Huge unchanged, because 1 is far below its
        // precision.
        Assert.Equal(Huge, 1 + Huge - 1);
        Assert.Equal(Huge * 2, Huge + Huge);

        BigNumber gold = 5;
        gold -= 5;
        // A value that reaches zero equals default(BigNumber), and subtracting more goes negative
        // instead of stopping at zero.
        Assert.Equal(default(BigNumber), gold);
        gold -= 3;
        Assert.Equal(-3.0, (double)gold);
        Assert.Equal(default(BigNumber), Huge - Huge);
        Assert.Equal(-Huge, Huge - Huge * 2);

        BigNumber hp = 40;
        hp *= 2;
        Assert.Equal(120.0, (double)(hp * 1.5));
        Assert.Equal(0.5f, (float)(hp / 160));
        // hp is 80 here, so 80 / 3 = 26.67, and the int cast keeps 26.
        Assert.Equal(26, (int)(hp / 3));
        // The product, about 1.23e313, lies outside double, yet dividing it back recovers the
        // start within 1e-6.
        Assert.Equal(123456789.0, (double)((BigNumber)123456789 * 1e305 / 1e305), 1e-6);

        Assert.Equal((BigNumber)0, hp / 0);
        Assert.Throws<OverflowException>(() => (BigNumber)double.NaN);
    }

    [Fact]
    public void Comparison_WorksWithIntsExponentsAndNegatives()
    {
        BigNumber five = 5;
        Assert.True(five == 5 && five != 6 && five >= 5 && five <= 5);
        Assert.True(five > 3 && five < 21 && 3 < five && 21 >= five);
        Assert.True(default(BigNumber) == 0 && default(BigNumber) <= 0);
        Assert.True(4.5f < five);                                   // float on the left, as in Board_Char

        BigNumber big = 1e300;
        Assert.True(Huge > big && big > 9.99e299 && Huge * 10 > Huge);
        Assert.True(-Huge < -big && -big < -5 && -5 < five);
        Assert.True(-Huge * 10 < -Huge && -Huge < 0 && Huge > -Huge);
        Assert.True(Huge / 1e300 == big);

        BigNumber[] sorted = { -Huge, -big, -1, 0, 0.5, 1, 1e299, big, Huge };
        for (int i = 1; i < sorted.Length; i++)
            Assert.True(sorted[i - 1].CompareTo(sorted[i]) < 0, $"{i}");
    }

    /// <summary>
    /// Below 1000 the fraction is cut off, so 14.7 gives 14 and -0.5 gives 0. From 1000 up, three
    /// digits are kept without rounding up, so 1999 gives 1.99K. Each unit is 1000 times the one
    /// before, and the two-letter units start at aa = 1e15, so 2.5e19 = 25 x 1e18 reads 25.0ab.
    /// </summary>
    [Theory]
    [InlineData(0, "0")]
    [InlineData(14.7, "14")]
    [InlineData(999, "999")]
    [InlineData(999.99, "999")]
    [InlineData(1000, "1.00K")]
    [InlineData(1234, "1.23K")]
    [InlineData(1999, "1.99K")]
    [InlineData(12345, "12.3K")]
    [InlineData(123456789, "123M")]
    [InlineData(1.5e6, "1.50M")]
    [InlineData(4.2e9, "4.20B")]
    [InlineData(1e15, "1.00aa")]
    [InlineData(2.5e19, "25.0ab")]
    [InlineData(1e300, "1.00dr")]
    [InlineData(-14.7, "-14")]
    [InlineData(-0.5, "0")]
    [InlineData(-1234, "-1.23K")]
    public void ToString_ShowsShortForm(double value, string expected)
    {
        Assert.Equal(expected, ((BigNumber)value).ToString());
    }

    [Fact]
    public void ToString_HandlesDefaultAndHugeValues()
    {
        Assert.Equal("0", default(BigNumber).ToString());
        Assert.Equal("0", ((BigNumber)7 - 7).ToString());
        // The text after the colon is the power of ten, as "1234:0" below shows. zz is unit 676 of
        // the two-letter run, at 15 + 3 x 675 = 2040, so 1e2043 is the first three-letter unit.
        Assert.Equal("1.00aaa", ((BigNumber)"1:2043").ToString());   // units go on past zz
        Assert.Equal("-3.00zz", ((BigNumber)(-3) * (BigNumber)"1:2040").ToString());
    }

    [Fact]
    public void SaveString_RoundTripsExactly()
    {
        var saved = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");   // decimal comma must not leak in
        try
        {
            BigNumber[] values = { 0, 1, -3.25, 0.1, 1.0 / 3, 123456789.123, 1e20, 9.99e299, 1e300,
                                   Huge, Huge * 7.77, -Huge / 3, Huge * Huge, (BigNumber)2 / 3 * 1e305 };
            foreach (var v in values)
            {
                var text = v.ToStringForSave();
                Assert.DoesNotContain(",", text);
                var back = (BigNumber)text;
                Assert.Equal(v, back);
                Assert.Equal(text, back.ToStringForSave());
            }
        }
        finally { CultureInfo.CurrentCulture = saved; }

        Assert.Equal("1234:0", ((BigNumber)1234).ToStringForSave());
        Assert.Equal(1500.0, (double)(BigNumber)"1500");              // a plain number also parses
        Assert.Throws<FormatException>(() => (BigNumber)"abc");
    }
}
