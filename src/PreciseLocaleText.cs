/*
 * At Start, fills the attached UI Text with five PreciseLocale values, one per line: language ID,
 * language, region, currency code and currency symbol.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreciseLocaleText : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Text>().text =
            string.Format("LANGUAGE ID: {0} \n" +
            "LANGUAGE: {1} \n REGION: {2} " +
            "\n CURRENCY CODE: {3} \n CURRENCY SYMBOL: {4}", PreciseLocale.GetLanguageID(), PreciseLocale.GetLanguage(),
            PreciseLocale.GetRegion(), PreciseLocale.GetCurrencyCode(), PreciseLocale.GetCurrencySymbol());
    }
}
