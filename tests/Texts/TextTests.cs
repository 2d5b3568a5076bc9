using System.Globalization;
using UnityEngine.UI;
using Xunit;

public class TextTests : SceneTest
{
    [Fact]
    public void LocalizedTextFillsItsTextFromTheCurrentLanguage()
    {
        // Saved so the finally block can restore the process-wide UI culture for later tests.
        CultureInfo culture = CultureInfo.CurrentUICulture;
        LocalizedTextManager.TextKey key = LocalizedTextManager.TextKey.QuitPopup_Text1;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
            LocalizedText label = Build<LocalizedText>(text => SetField(text, "textKey", key));
            LocalizedTextManager.TextData ja = LocalizedTextManager.GetInstance().GetLocalizedData("ja").GetTextData(key);
            Assert.Equal(ja.text, label.GetComponent<Text>().text);
            Assert.Equal(ja.size, label.GetComponent<Text>().fontSize);

            // French is expected to fall back to the English text.
            CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
            // Toggling the object makes the label read the language again.
            label.gameObject.SetActive(false);
            label.gameObject.SetActive(true);
            LocalizedTextManager.TextData en = LocalizedTextManager.GetInstance().GetLocalizedData("en").GetTextData(key);
            Assert.Equal(en.text, label.GetComponent<Text>().text);
            // Keeps the second check from passing with stale Japanese text.
            Assert.NotEqual(ja.text, en.text);
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }
}
