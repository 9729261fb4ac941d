/*
 * Loads the UI string table once from a JSON asset in Resources and serves strings, a font and a
 * voice folder for the active language. The first read of instance builds the manager, parses the
 * asset with LitJson and picks a language from the device's system language, so every getter
 * already has a table to read. Each language's strings sit at UIjd["Language"][0][name][0].
 * setLangeuage switches currentUILanguage and CurrentFont together, while GetChineseStr and
 * GetEnglishStr always read their own fixed tables.
 */
using UnityEngine;
using LitJson;

public class LanguageManager {
    private string CurrentLanguageName = string.Empty;
    private Font CurrentFont;
    /// <summary>
    /// The whole parsed document is kept so any language's table can still be read after a switch.
    /// </summary>
    JsonData UIjd;

    JsonData currentUILanguage;
 
    bool isArabic = false;



    static LanguageManager _instance;

    /// <summary>
    /// Loading happens inside the getter, so the JSON asset must exist the first time instance is
    /// read.
    /// </summary>
    public static LanguageManager instance
    {
        get { 
            if(_instance == null)
            {
                _instance = new LanguageManager();
                _instance.LoadLanguage();
            }
            return _instance;
        }
    }
    public void LoadLanguage()
    {
        // Resources.Load returns null when the asset is missing, and reading .text would then
        // throw.
        TextAsset binAsset = Resources.Load<TextAsset>("Language/UI_Language");
        string str = binAsset.text;

        UIjd = JsonMapper.ToObject(str);
        SetInitializeLanguage();

    }

    /// <summary>
    /// The name is stored first, even when it is not listed. An unlisted name leaves the previous
    /// table and font in place. Several Latin-script languages share the English font, while
    /// Russian, both Chinese variants, Korean and Japanese each load their own.
    /// </summary>
    public void setLangeuage(string country)
    {
        CurrentLanguageName = country;

		switch (country)
		{
			case "English":
				currentUILanguage = UIjd["Language"][0]["English"][0];
				CurrentFont = Resources.Load("Font/English") as Font;

				break;
			case "Portuguese":
				currentUILanguage = UIjd["Language"][0]["Portuguese"][0];
				CurrentFont = Resources.Load("Font/English") as Font;

				break;
			case "French":
				currentUILanguage = UIjd["Language"][0]["French"][0];
				CurrentFont = Resources.Load("Font/English") as Font;

				break;
			case "German":
				currentUILanguage = UIjd["Language"][0]["German"][0];
				CurrentFont = Resources.Load("Font/English") as Font;

				break;
			case "Spanish":
				currentUILanguage = UIjd["Language"][0]["Spanish"][0];
				CurrentFont = Resources.Load("Font/English") as Font;

				break;
			case "Russian":
				currentUILanguage = UIjd["Language"][0]["Russian"][0];
				CurrentFont = Resources.Load("Font/Russian") as Font;

				break;
			case "Italian":
				currentUILanguage = UIjd["Language"][0]["Italian"][0];
				CurrentFont = Resources.Load("Font/English") as Font;

				break;
			case "ChineseSimplified":
				currentUILanguage = UIjd["Language"][0]["ChineseSimplified"][0];
				CurrentFont = Resources.Load("Font/ChineseSimplified") as Font;

				break;
			case "ChineseTraditional":
				currentUILanguage = UIjd["Language"][0]["ChineseTraditional"][0];
				CurrentFont = Resources.Load("Font/ChineseTraditional") as Font;

				break;
			case "Korean":
				currentUILanguage = UIjd["Language"][0]["Korean"][0];
				CurrentFont = Resources.Load("Font/Korean") as Font;

				break;
			case "Dutch":
				currentUILanguage = UIjd["Language"][0]["Dutch"][0];
				CurrentFont = Resources.Load("Font/English") as Font;

				break;
			case "Japanese":
				currentUILanguage = UIjd["Language"][0]["Japanese"][0];
				CurrentFont = Resources.Load("Font/Japanese") as Font;

				break;
			default:
				break;
		}



	}

    /// <summary>
    /// Uses the SystemLanguage enum name as the key, so each listed name is also a JSON table key.
    /// Any system language not listed falls back to English.
    /// </summary>
    private void SetInitializeLanguage()
    {
        string localLang = string.Empty;

        switch (Application.systemLanguage.ToString())
        {
            case "English":
                localLang = "English";
                setLangeuage(localLang);
                break;
            case "ChineseSimplified":
                localLang = "ChineseSimplified";
                setLangeuage(localLang);
                break;
            case "ChineseTraditional":
                localLang = "ChineseTraditional";
                setLangeuage(localLang);
                break;
            case "Korean":
                localLang = "Korean";
                setLangeuage(localLang);
				break;
			case "Portuguese":
				localLang = "Portuguese";
				setLangeuage(localLang);
				break;
			case "French":
				localLang = "French";
				setLangeuage(localLang);
				break;
			case "German":
				localLang = "German";
				setLangeuage(localLang);
				break;
			case "Spanish":
				localLang = "Spanish";
				setLangeuage(localLang);
				break;
			case "Russian":
				localLang = "Russian";
				setLangeuage(localLang);
				break;
			case "Italian":
				localLang = "Italian";
				setLangeuage(localLang);
				break;
			case "Dutch":
				localLang = "Dutch";
				setLangeuage(localLang);
				break;
			case "Japanese":
				localLang = "Japanese";
				setLangeuage(localLang);
				break;
            default:
                localLang = "English";
                setLangeuage(localLang);
				break;
		}
	}


    public Font GetFont()
    {
        return CurrentFont;
    }

    public bool GetisArabic()
    {
        return isArabic;
    }


    public JsonData GetUILanguage()
    {
        return currentUILanguage;
    }

    public string GetLanguageName()
    {
        return CurrentLanguageName;
    }
    /// <summary>
    /// Returns the English table directly, whatever language is current.
    /// </summary>
    public JsonData GetEnglishLanguage()
    {
        return UIjd["Language"][0]["English"][0];
    }
    /// <summary>
    /// Reads from the table that setLangeuage last chose; ToString on the JsonData gives the stored
    /// string.
    /// </summary>
    public string GetTargetStr(string keys)
    {
        return currentUILanguage["" + keys + ""].ToString();

    }

    /// <summary>
    /// Both Chinese variants share "Chinese/". Every other language, Korean for example, gets
    /// "English/".
    /// </summary>
    public string GetVoiceFolder()
    {
        switch (CurrentLanguageName)
        {
            case "ChineseSimplified":
                return "Chinese/";
            case "ChineseTraditional":
                return "Chinese/";
            default:
                return "English/";
		}
	}
    /// <summary>
    /// Always reads the simplified Chinese table, whatever language is current.
    /// </summary>
    public string GetChineseStr(string tempkey)
    {
        return UIjd["Language"][0]["ChineseSimplified"][0]["" + tempkey + ""].ToString();


    }

    public string GetEnglishStr(string tempkey)
    {
        return UIjd["Language"][0]["English"][0]["" + tempkey + ""].ToString();

    }
}
