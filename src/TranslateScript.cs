/*
 * Sets a UI Text's string and font from the stored "Language" index. It polls every 4 seconds, so
 * a change made in the menu reaches the label within that time. Indices 0 to 6 match LevelSelect's
 * setters; any other value leaves the text and font as they were.
 */
using UnityEngine;
using UnityEngine.UI;

public class TranslateScript : MonoBehaviour
{
    Text currentText;
    /// <summary>
    /// One font for Russian, one shared by Chinese and Japanese, and one for the four Latin-script
    /// languages.
    /// </summary>
    public Font RussianFont, ChineseJapanFont, EnglishSpanishGermanItalian;
    public string EnglishText, SpanishText, RussianText, GermanText, ItalianText, ChineseText, JapanText;

    // Start is called before the first frame update
    void Start()
    {
        currentText = GetComponent<Text>();
        // The first call happens immediately, then every 4 seconds. It is invoked by method name,
        // so renaming UpdateLanguage would stop the updates without a compile error.
        InvokeRepeating("UpdateLanguage", 0, 4.0f);
    }

    public void UpdateLanguage()
    {
        // English
        if (PlayerPrefs.GetInt("Language") == 0)
        {
            // A missing "Language" key reads as 0, so English shows when nothing is stored.
            currentText.text = EnglishText;
            currentText.font = EnglishSpanishGermanItalian;
        }
        // Russian
        else if (PlayerPrefs.GetInt("Language") == 1)
        {
            currentText.text = RussianText;
            currentText.font = RussianFont;
        }
        // Spanish
        else if(PlayerPrefs.GetInt("Language") == 2)
        {
            currentText.text = SpanishText;
            currentText.font = EnglishSpanishGermanItalian;
        }
        // German
        else if (PlayerPrefs.GetInt("Language") == 3)
        {
            currentText.text = GermanText;
            currentText.font = EnglishSpanishGermanItalian;
        }
        // Italian
        else if (PlayerPrefs.GetInt("Language") == 4)
        {
            currentText.text = ItalianText;
            currentText.font = EnglishSpanishGermanItalian;
        }
        // Chinese
        else if (PlayerPrefs.GetInt("Language") == 5)
        {
            currentText.text = ChineseText;
            currentText.font = ChineseJapanFont;
        }
        // Japan
        else if (PlayerPrefs.GetInt("Language") == 6)
        {
            currentText.text = JapanText;
            currentText.font = ChineseJapanFont;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
