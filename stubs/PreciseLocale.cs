// Replacement for the PreciseLocale plugin: written from the game's calls, not the plugin's code.
// Answers from this machine's CultureInfo and RegionInfo: en-US when the culture names no region
// (as under LANG=C), the invariant culture's values (iv, IV, XDR, ¤) when there is no culture data.
using System.Globalization;

public static class PreciseLocale
{
    static CultureInfo Culture
    {
        get
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            if (culture.Name.Contains("-"))
                return culture;
            try
            {
                return CultureInfo.GetCultureInfo("en-US");
            }
            catch (CultureNotFoundException)
            {
                return culture;
            }
        }
    }

    static RegionInfo Region
    {
        get
        {
            CultureInfo culture = Culture;
            return culture.Name.Contains("-") ? new RegionInfo(culture.Name) : RegionInfo.CurrentRegion;
        }
    }

    /// <summary>Language and region, as en_US.</summary>
    public static string GetLanguageID() { return GetLanguage() + "_" + GetRegion(); }
    public static string GetLanguage() { return Culture.TwoLetterISOLanguageName; }
    public static string GetRegion() { return Region.TwoLetterISORegionName; }
    public static string GetCurrencyCode() { return Region.ISOCurrencySymbol; }
    public static string GetCurrencySymbol() { return Region.CurrencySymbol; }
}
