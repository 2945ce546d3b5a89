/*
 * Holds the active game language and translates texts keyed by their German wording. Awake reads
 * the language from GameState, and callers reach the single scene instance through the static
 * instance property before calling GetText. GetText picks the German, Chinese or English column of
 * the matching entry in the attached LanguageContainer.
 */
using UnityEngine;

public class LanguageManager : MonoBehaviour {

    private static LanguageManager mInst;
    public LanguageContainer myLanguageContainer;

    public SystemLanguage currentLanguage = SystemLanguage.Unknown;
    public string currentLanguagePrefix = string.Empty;

    /// <summary>
    /// Setting this also updates currentLanguagePrefix: German gives an empty prefix, English
    /// "en_", Chinese "cn_"; any other language leaves the previous prefix as it was.
    /// </summary>
    public SystemLanguage CurrentLanguage { 
        get { 
            return this.currentLanguage; } 
        set { 
            this.currentLanguage = value;
            switch (value)
            {
                case SystemLanguage.German:
                    this.currentLanguagePrefix = string.Empty;
                    break;
                case SystemLanguage.English:
                    this.currentLanguagePrefix = "en_";
                    break;
                case SystemLanguage.Chinese:
                    this.currentLanguagePrefix = "cn_";
                    break;

                default:
                    break;
            }
            
        } 
    }

    void Awake()
    {
        // Writes the field directly rather than through CurrentLanguage, so currentLanguagePrefix
        // is not updated here.
        this.currentLanguage = GameState.instance.GetUserLanguage();
        Debug.Log(currentLanguage);
    }

    /// <summary>
    /// Scans Textdata in order and stops at the first entry whose textDe equals inputText, so
    /// German text is the lookup key. German returns textDe, Chinese textCn, and every other
    /// language, Unknown included, falls to textEn.
    /// </summary>
    public string GetText(string inputText)
    {
        foreach (TextContainer container in myLanguageContainer.Textdata)
        {
            if (container.textDe == inputText)
            {
                switch (this.currentLanguage)
                {
                    case SystemLanguage.German:
                        return container.textDe;
                    case SystemLanguage.Chinese:
                        return container.textCn;
                    default:
                        return container.textEn;
                
                }
            }
        }
        // When nothing matches, a message string containing the input is returned instead of null.
        Debug.LogWarning("no Text found for input " + inputText);
        return "no Text found for input " + inputText;

    }

    /// <summary>
    /// Finds and caches the scene instance on first use; if none exists it logs an error and
    /// returns null, and the next access searches again.
    /// </summary>
    public static LanguageManager instance
    {
        get
        {
            if (mInst == null)
            {
                mInst = FindObjectOfType(typeof(LanguageManager)) as LanguageManager;

                if (mInst == null)
                {
                    Debug.LogError("no object of type LanguageManager found , add on the the scene root");
                }
            }
            return mInst;
        }
    }

}
