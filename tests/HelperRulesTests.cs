/*
 * Pins down the date, number-mask, amount-in-words, validation and XML-text helpers of lib_q and
 * lib_r with fixed inputs and expected outputs. No program or service is run. Several helpers fall
 * back rather than throw: unparseable dates give one fixed DateTime, and non-numeric text gives
 * zero. These expectations are the contract that callers elsewhere rely on when they format
 * amounts and dates.
 */
using System;
using lib_q;
using lib_r;
using Xunit;

public class HelperRulesTests
{
    [Fact]
    public void DatesParseFormatAndFallBack()
    {
        // R.str_dt parses the ISO form with a T separator. A day/month/year string is not parsed
        // and gives the same fallback that str_dt2 gives for free text.
        Assert.Equal(new DateTime(2024, 3, 5, 14, 7, 9), R.str_dt("2024-03-05T14:07:09"));
        Assert.Equal(new DateTime(2024, 3, 5), Q.str_dt("2024-03-05"));
        Assert.Equal(new DateTime(1900, 1, 1), R.str_dt("05/03/2024"));
        Assert.Equal(new DateTime(1900, 1, 1), R.str_dt2("no es fecha"));
        Assert.Equal("2024-03-05T14:07:09", R.fecha_xml(new DateTime(2024, 3, 5, 14, 7, 9)));
        // In editf masks, mm is the month after aaaa and the minutes after hh, as the expected
        // output shows.
        Assert.Equal("2024-03-05 14:07:09", Q.editf(new DateTime(2024, 3, 5, 14, 7, 9), "aaaa-mm-dd hh:mm:ss"));
        Assert.Equal("140709", Q.editf(new DateTime(2024, 3, 5, 14, 7, 9), "hhmmss"));
        // es_fecha rejects a day that does not exist, so February 29 passes only in a leap year.
        Assert.True(Q.es_fecha("2024-02-29"));
        Assert.False(Q.es_fecha("2023-02-29"));
    }

    [Fact]
    public void SeniorityInYearsMonthsDays()
    {
        int a, m, d;
        // DT_dif3 takes the later date first and returns "" with whole years, months and days.
        // With the order reversed it returns a non-empty error.
        Assert.Equal("", R.DT_dif3(new DateTime(2024, 3, 10), new DateTime(2021, 1, 31), out a, out m, out d));
        Assert.Equal(new[] { 3, 1, 10 }, new[] { a, m, d });
        Assert.NotEqual("", R.DT_dif3(new DateTime(2020, 1, 1), new DateTime(2021, 1, 1), out a, out m, out d));
    }

    [Fact]
    public void NumberMasks()
    {
        // In editn, z is a digit that becomes a blank while still among leading zeros, and a comma
        // inside those zeros is blanked too. 1234.5 with zzzz,zzz.99 gives three spaces then
        // 1,234.50, still 11 characters.
        Assert.Equal("   1,234.50", Q.editn(1234.5m, "zzzz,zzz.99"));
        Assert.Equal("        5.00", Q.editn(5m, "zzzzz,zzz.99"));
        // 9(10) stands for ten 9s and keeps leading zeros; a string input is accepted too.
        Assert.Equal("0000001234.500000", Q.editn("1234.5", "9(10).999999"));
        // The $ positions print the sign once, just before the first digit, and leave blanks ahead
        // of it.
        Assert.Equal("   $1,234.50", Q.editn(1234.5m, "$$$$$,$$$.99"));
        // The single 9 keeps the zero before the point that z positions would have blanked.
        Assert.Equal("  0.125", Q.editn(0.125m, "zz9.999"));
        Assert.Equal("007", Q.editn(7, "999"));
        // -12.345 becomes -12.35, so the half rounds away from zero; the sign fills one leading
        // blank.
        Assert.Equal("  -12.35", Q.editn(-12.345m, "zzzz9.99"));
        // editc with x(4) pads text on the right to four characters.
        Assert.Equal("AB  ", Q.editc("AB", "x(4)"));
    }

    [Fact]
    public void NumbersFromText()
    {
        Assert.Equal(12.5m, Q.tod("12.50"));
        // tod and toi give 0 on non-numeric text instead of throwing; toi also works as an
        // extension on string.
        Assert.Equal(0m, Q.tod("abc"));
        Assert.Equal(7, Q.toi("7"));
        Assert.Equal(0, "x".toi());
        Assert.True(Q.es_num("000"));
        Assert.True(Q.es_num("-12.50"));
        Assert.False(Q.es_num(""));
        Assert.False(Q.es_num("1a"));
        // dec1 counts decimal places without trailing zeros: 10.50 gives 1 and 3.125 gives 3.
        Assert.Equal(1, R.dec1(10.50m));
        Assert.Equal(3, R.dec1(3.125m));
        // t_importe shows at least two decimals and keeps up to six, as 1.123456 stays whole.
        Assert.Equal("1.50", R.t_importe(1.5m));
        Assert.Equal("1.123456", R.t_importe(1.123456m));
    }

    [Fact]
    public void AmountInWords()
    {
        // The currency code picks the unit word ("MXN" and "pesos" give pesos, "USD" dolares).
        // Cents follow as NN/100, one unit is singular, and whole millions take "de".
        Assert.Equal("mil doscientos treinta y cuatro pesos 50/100", Q.num_to_letter("E", "MXN", "1234.50"));
        Assert.Equal("un peso 00/100", Q.num_to_letter("E", "pesos", "1"));
        Assert.Equal("veintiun mil cien dolares 05/100", Q.num_to_letter("E", "USD", "21100.05"));
        Assert.Equal("dos millones de pesos 00/100", Q.num_to_letter("E", "MXN", "2000000"));
    }

    [Fact]
    public void TaxpayerChecks()
    {
        Assert.True(R.valida_RFC("EKU9003173C9"));
        Assert.True(R.valida_RFC("XAXX010101000"));
        // Changing one digit of the valid RFC above makes it fail.
        Assert.False(R.valida_RFC("EKU9013173C9"));
        Assert.True(R.valida_CURP("GODE561231HDFRRN09"));
        Assert.False(R.valida_CURP("GODE561231XDFRRN09"));
        Assert.True(R.valida_uuid("6f1c2a3b-4d5e-4f60-8a9b-0c1d2e3f4a5b"));
        Assert.False(R.valida_uuid("6f1c2a3b-4d5e-4f60-8a9b-0c1d2e3f4a5"));
        // The last CLABE digit is a check digit, so changing only that digit fails.
        Assert.True(R.valida_CLABE("002010077777777771"));
        Assert.False(R.valida_CLABE("002010077777777772"));
        Assert.True(R.valida_email("a.b@ejemplo.com.mx"));
        Assert.False(R.valida_email("a.b@"));
        // The quote-plus-or pattern is flagged, while a plain RFC is not.
        Assert.True(Q.checkForSQLInjection("x' or 1=1"));
        Assert.False(Q.checkForSQLInjection("EKU9003173C9"));
        // dentro matches whole comma-separated items only, so a prefix of an item does not count.
        Assert.True(Q.dentro("PDF", "PDF,JPG,CBB,SI,NO"));
        Assert.False(Q.dentro("PD", "PDF,JPG"));
    }

    [Fact]
    public void AttributesFromText()
    {
        string x = "<a SubTotal=\"1\" Total=\"116.00\" xsi:schemaLocation='u v'/>";
        // get_xml finds an attribute with or without the trailing "=", reads single-quoted values,
        // and gives "" when the name is absent.
        Assert.Equal("116.00", R.get_xml(x, "Total="));
        Assert.Equal("u v", R.get_xml(x, "xsi:schemaLocation"));
        Assert.Equal("", R.get_xml(x, "Moneda"));
        Assert.Equal("&lt;a&amp;b&quot;", R.b("<a&b\""));
        // xml_decode also turns numeric entities back into characters, not only named ones.
        Assert.Equal("<a&b\"", R.xml_decode("&lt;a&amp;b&#34;"));
        Assert.Equal("QQ==", R.get_xml_val2("<x><SignatureValue>QQ==</SignatureValue></x>", "<SignatureValue>"));
    }
}
