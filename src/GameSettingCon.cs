/*
 * Drives a settings panel with four tabbed subpanels (setting, score, keepeye and social) and a
 * digit pad that asks for a birth year. Start wires every button and toggle by child path once, so
 * the hierarchy names must match those strings exactly. When isAgeConfirm is true, outbound
 * buttons store the wanted action in currentType and open the pad. The pad's check button accepts
 * a year 16 to 100 years back, then runs JumpToOther and clears the choice. RefreshText reloads
 * localized labels and fonts from LanguageManager, picks the social group from isChina, and
 * empties the digit buffer; the language buttons and the eye-rest toggle call it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using LitJson;
using UnityEngine.SceneManagement;
using System.Text;

/// <summary>
/// Everything here hangs off Transform.Find lookups relative to this object. Find returns null for
/// a path it cannot match, so a renamed child breaks the GetComponent call that follows it.
/// </summary>
public class GameSettingCon : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake with no check, so if two panels exist, the one whose Awake runs last is
    /// the one other code reaches.
    /// </summary>
    public static GameSettingCon instance;

    /// <summary>
    /// The action a guarded button is waiting to perform once the birth-year check passes.
    /// JumpToOther maps each value to one call, and none means nothing is pending.
    /// </summary>
    private enum confirmType
    {
        evalute,
        more,
        privacyPolicy,
        serviceTerms,
        share,
        twitter,
        youku,
        youtube,
        install,
        facebook,
        microblog,
        none,
    }

    /// <summary>
    /// Guarded buttons write it, and JumpToOther reads it after a successful check. It is reset to
    /// none after that run or when the pad is closed. A second guarded click before accepting
    /// overwrites the first, so only the latest action runs.
    /// </summary>
    private confirmType currentType = confirmType.none;

    /// <summary>
    /// Digit buffer for the birth-year pad, capped at four characters by the digit buttons. A check
    /// empties it, and so do normalSetting, KeepEyeSetting and every RefreshText call. So a
    /// language change, or turning eye-rest mode on, discards a half-typed year.
    /// </summary>
    private StringBuilder date = new StringBuilder();

    /// <summary>
    /// When true, share, rating, terms, privacy and every social button open the pad instead of
    /// acting at once; when false they act directly. It is public and assigned nowhere in this
    /// class.
    /// </summary>
    public bool isAgeConfirm;

    /// <summary>
    /// Resources prefix for the share image; the language name is appended, so the language English
    /// loads Image/Share/English. Each language name in use needs a texture there, because
    /// Resources.Load returns null for a missing asset and EncodeToPNG is then called on that null.
    /// </summary>
    private string shareTexPath = "Image/Share/";

    /// <summary>
    /// Language table cached by RefreshText. The lookups index it by English label text, so each of
    /// those keys must exist in every language's data.
    /// </summary>
    private JsonData UIjsondata;

    void Awake()
    {
        // Set in Awake, so other components can reach the panel from their own Start; Unity runs
        // all Awake calls of a loading scene before any Start.
        instance = this;
    }

    /// <summary>
    /// Start runs only once in the component's lifetime, so hiding and reshowing the panel never
    /// attaches these listeners a second time.
    /// </summary>
    void Start()
    {
        // Only these two language names turn isChina on; any other leaves its false default. It
        // must be set before RefreshText below, which reads it to show either the china or the
        // other social group.
        if (LanguageManager.instance.GetLanguageName() == "ChineseSimplified" || LanguageManager.instance.GetLanguageName() == "ChineseTraditional")
        {
            isChina = true;
        }
        // The toggle gets its value before its listener is attached at the line after RefreshText.
        // So this starting value does not call ModelToggleValueChanged: there is no
        // OpenKeepEyeModel call and no knob animation at startup.
        if (GameManager.instance.GetisOpneKeepEyeMode())
        {
            transform.Find("setting/keepeye/Model").GetComponent<Toggle>().isOn = true;
        }
        else
        {
            transform.Find("setting/keepeye/Model").GetComponent<Toggle>().isOn = false;
        }
        // Fills every label and font for the current language before any handler exists, and loads
        // UIjsondata for later calls.
        RefreshText();
        transform.Find("setting/keepeye/Model").GetComponent<Toggle>().onValueChanged.AddListener(ModelToggleValueChanged);
        // Each of the four tab buttons activates exactly one of setting, score, keepeye and social
        // and deactivates the other three, so exactly one subpanel is visible after any tab click.
        transform.Find("setting/btn_setting").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            transform.Find("setting/setting").gameObject.SetActive(true);
            transform.Find("setting/score").gameObject.SetActive(false);
            transform.Find("setting/keepeye").gameObject.SetActive(false);
            transform.Find("setting/social").gameObject.SetActive(false);
        });
        transform.Find("setting/btn_social").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            transform.Find("setting/setting").gameObject.SetActive(false);
            transform.Find("setting/score").gameObject.SetActive(false);
            transform.Find("setting/keepeye").gameObject.SetActive(false);
            transform.Find("setting/social").gameObject.SetActive(true);
        });
        transform.Find("setting/btn_keepeye").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            transform.Find("setting/setting").gameObject.SetActive(false);
            transform.Find("setting/score").gameObject.SetActive(false);
            transform.Find("setting/keepeye").gameObject.SetActive(true);
            transform.Find("setting/social").gameObject.SetActive(false);
        });
        transform.Find("setting/btn_score").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            transform.Find("setting/setting").gameObject.SetActive(false);
            transform.Find("setting/score").gameObject.SetActive(true);
            transform.Find("setting/keepeye").gameObject.SetActive(false);
            transform.Find("setting/social").gameObject.SetActive(false);
        });
        // Each game-time toggle passes seconds to SetGameTime: 15 * 60 = 900 here, up to 60 * 60 =
        // 3600 for the last one. The listener runs when the toggle turns off as well as on, but
        // only the on event changes the time. The click sound plays either way.
        transform.Find("setting/keepeye/choosetime/GameTime/15minutes").GetComponent<Toggle>().onValueChanged.AddListener((bool ison) =>
        {  
            AudioPlayer.Instance.PlayUIButtonSound();        
                if (ison)
                {                  
                    GameManager.instance.SetGameTime(15 * 60);                                                                 
                }         
        });
        transform.Find("setting/keepeye/choosetime/GameTime/30minutes").GetComponent<Toggle>().onValueChanged.AddListener((bool ison) =>
        {     
            AudioPlayer.Instance.PlayUIButtonSound();
                if (ison)
                {              
                    GameManager.instance.SetGameTime(30 * 60);                                
                }         
        });
        transform.Find("setting/keepeye/choosetime/GameTime/45minutes").GetComponent<Toggle>().onValueChanged.AddListener((bool ison) =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
                if (ison)
                {                                  
                        GameManager.instance.SetGameTime(45 * 60);                        
                }           
        });
        transform.Find("setting/keepeye/choosetime/GameTime/60minutes").GetComponent<Toggle>().onValueChanged.AddListener((bool ison) =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
                if (ison)
                {                 
                        GameManager.instance.SetGameTime(60 * 60);                                     
                }           
        });
        // Break-time toggles follow the same pattern with SetRelaxTime, from 2 * 60 = 120 seconds
        // here up to 15 * 60 = 900.
        transform.Find("setting/keepeye/choosetime/RelaxTime/2minutes").GetComponent<Toggle>().onValueChanged.AddListener((bool ison) =>
        {      
            AudioPlayer.Instance.PlayUIButtonSound();
           if (ison)
                {                
                        GameManager.instance.SetRelaxTime(2 * 60);                       
                }
        });
        transform.Find("setting/keepeye/choosetime/RelaxTime/5minutes").GetComponent<Toggle>().onValueChanged.AddListener((bool ison) =>
        {       
            AudioPlayer.Instance.PlayUIButtonSound();
                if (ison)
                {                    
                        GameManager.instance.SetRelaxTime(5 * 60);                    
                }      
        });
        transform.Find("setting/keepeye/choosetime/RelaxTime/10minutes").GetComponent<Toggle>().onValueChanged.AddListener((bool ison) =>
        {   
            AudioPlayer.Instance.PlayUIButtonSound();
                if (ison)
                {                    
                        GameManager.instance.SetRelaxTime(10 * 60);                       
                }           
        });
        transform.Find("setting/keepeye/choosetime/RelaxTime/15minutes").GetComponent<Toggle>().onValueChanged.AddListener((bool ison) =>
        {    
            AudioPlayer.Instance.PlayUIButtonSound();
            if (ison)
                {                   
                        GameManager.instance.SetRelaxTime(15 * 60);                  
                }      
        });
        // Share, rating, terms, privacy and the social buttons share one pattern: with
        // isAgeConfirm set, they store their action and show the pad; otherwise they act now. The
        // stored action later runs through JumpToOther, so each direct branch needs a matching
        // case there.
        transform.Find("setting/setting/btn_share").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (isAgeConfirm)
            {
                currentType = confirmType.share;
                transform.Find("number").gameObject.SetActive(true);
            }
            else
            {
                    // Loads the current language's share image and hands its PNG bytes to
                    // ShareToAll with a single-space text; JumpToOther's share case repeats these
                    // steps. EncodeToPNG needs the texture imported as readable.
                    Texture2D readTexture = Resources.Load<Texture2D>(shareTexPath + LanguageManager.instance.GetLanguageName());
                    Debug.Log(shareTexPath + LanguageManager.instance.GetLanguageName());
                    OpenWebPage.instance.ShareToAll(" ",readTexture.EncodeToPNG());
            }
            
        });
        // Purchase and restore go straight to IapManager and are not guarded by isAgeConfirm.
        transform.Find("setting/setting/btn_removeadvertising").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            IapManager.instance.BuyNoads();
        });
        transform.Find("setting/setting/btn_evaluation").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (isAgeConfirm)
            {
                currentType = confirmType.evalute;
                transform.Find("number").gameObject.SetActive(true);
            }
            else
            {
                // The direct rating path opens storeUrl through Application.OpenURL.
                Application.OpenURL(storeUrl);
            }
        });
        // Flips the language list's own activeSelf, so a second click hides it; every language
        // button also hides it after choosing.
        transform.Find("setting/setting/btn_chooselanguage").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            bool isShown = transform.Find("setting/setting/chooseLanguage").gameObject.activeSelf;
            transform.Find("setting/setting/chooseLanguage").gameObject.SetActive(!isShown);
        });
        transform.Find("setting/setting/btn_restore").GetComponent<Button>().onClick.AddListener(() => 
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            IapManager.instance.Restore();
        });
        // The direct path opens serviceUrl with Application.OpenURL, while the accepted path in
        // JumpToOther opens the same address through OpenWebPage.OpenPage; privacy below does the
        // same with privacyUrl.
        transform.Find("setting/setting/btn_serviceTerms").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (isAgeConfirm)
            {
                currentType = confirmType.serviceTerms;
                transform.Find("number").gameObject.SetActive(true);
            }
            else
            {                
                Application.OpenURL(serviceUrl);
            }
        });
        transform.Find("setting/setting/btn_privacypolicy").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (isAgeConfirm)
            {
                currentType = confirmType.privacyPolicy;
                transform.Find("number").gameObject.SetActive(true);
            }
            else
            {               
                Application.OpenURL(privacyUrl);
            }
        });
        // Not guarded. It shows the about page under the first active object named Canvas that
        // GameObject.Find returns. Whether this button is visible at all is reset by each
        // successful age check.
        transform.Find("setting/setting/btn_about").GetComponent<Button>().onClick.AddListener(() =>
        {   
                AudioPlayer.Instance.PlayUIButtonSound();
                LorroFenUIManager.instance.ShowAboutPage(GameObject.Find("Canvas").transform);
        });
        transform.Find("setting/setting/btn_exchange").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            LorroFenUIManager.instance.ShowExchangePage(GameObject.Find("Canvas").transform);
        });
        // Each audio toggle plays the click and then writes its new state straight to the matching
        // AudioPlayer flag.
        transform.Find("setting/setting/toggle_music").GetComponent<Toggle>().onValueChanged.AddListener((bool isOn) =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            AudioPlayer.Instance.OnBgMusic = isOn;
        });
        transform.Find("setting/setting/toggle_voice").GetComponent<Toggle>().onValueChanged.AddListener((bool isOn) =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            AudioPlayer.Instance.OnVoice = isOn; 
        });
        transform.Find("setting/setting/toggle_sound").GetComponent<Toggle>().onValueChanged.AddListener((bool isOn) =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            AudioPlayer.Instance.OnSound = isOn;
        });
        // Every language button runs the same steps: set the language, hide the list, update the
        // language-button label, set isChina, then call RefreshText. isChina must come before
        // RefreshText, which reads it to pick the social group; only the two Chinese buttons set
        // it true.
        transform.Find("setting/setting/chooseLanguage/Content/btn_English").GetComponent<Button>().onClick.AddListener(() => {

            AudioPlayer.Instance.PlayUIButtonSound();
            LanguageManager.instance.setLangeuage("English");
            transform.Find("setting/setting/chooseLanguage").gameObject.SetActive(false);
            SetChooseButton();
            isChina = false;
            RefreshText();
            // The start scene's parent UI is refreshed after a language change; in other scenes no
            // UI_Start is looked up.
            if (SceneManager.GetActiveScene().name == "Start")
            {
                // This expects UI_Start on the panel's parent while in the Start scene; after
                // btn_quit, the parent is GameManager's object instead.
                transform.parent.GetComponent<UI_Start>().ChangeSign();
            }
        });
        transform.Find("setting/setting/chooseLanguage/Content/btn_Portuguese").GetComponent<Button>().onClick.AddListener(() => {

            AudioPlayer.Instance.PlayUIButtonSound();
            LanguageManager.instance.setLangeuage("Portuguese");
            transform.Find("setting/setting/chooseLanguage").gameObject.SetActive(false);
            SetChooseButton();
            isChina = false;
            RefreshText();
            if (SceneManager.GetActiveScene().name == "Start")
            {
                transform.parent.GetComponent<UI_Start>().ChangeSign();
            }
        });
        transform.Find("setting/setting/chooseLanguage/Content/btn_French").GetComponent<Button>().onClick.AddListener(() => {

            AudioPlayer.Instance.PlayUIButtonSound();
            LanguageManager.instance.setLangeuage("French");
            transform.Find("setting/setting/chooseLanguage").gameObject.SetActive(false);
            SetChooseButton();
            isChina = false;
            RefreshText();
            if (SceneManager.GetActiveScene().name == "Start")
            {
                transform.parent.GetComponent<UI_Start>().ChangeSign();
            }
        });
        transform.Find("setting/setting/chooseLanguage/Content/btn_German").GetComponent<Button>().onClick.AddListener(() => {

            AudioPlayer.Instance.PlayUIButtonSound();
            LanguageManager.instance.setLangeuage("German");
            transform.Find("setting/setting/chooseLanguage").gameObject.SetActive(false);
            SetChooseButton();
            isChina = false;
            RefreshText();
            if (SceneManager.GetActiveScene().name == "Start")
            {
                transform.parent.GetComponent<UI_Start>().ChangeSign();
            }
        });
        transform.Find("setting/setting/chooseLanguage/Content/btn_Spanish").GetComponent<Button>().onClick.AddListener(() => {

            AudioPlayer.Instance.PlayUIButtonSound();
            LanguageManager.instance.setLangeuage("Spanish");
            transform.Find("setting/setting/chooseLanguage").gameObject.SetActive(false);
            SetChooseButton();
            isChina = false;
            RefreshText();
            if (SceneManager.GetActiveScene().name == "Start")
            {
                transform.parent.GetComponent<UI_Start>().ChangeSign();
            }
        });
        transform.Find("setting/setting/chooseLanguage/Content/btn_Russian").GetComponent<Button>().onClick.AddListener(() => {

            AudioPlayer.Instance.PlayUIButtonSound();
            LanguageManager.instance.setLangeuage("Russian");
            transform.Find("setting/setting/chooseLanguage").gameObject.SetActive(false);
            SetChooseButton();
            isChina = false;
            RefreshText();
            if (SceneManager.GetActiveScene().name == "Start")
            {
                transform.parent.GetComponent<UI_Start>().ChangeSign();
            }
        });
        transform.Find("setting/setting/chooseLanguage/Content/btn_Italian").GetComponent<Button>().onClick.AddListener(() => {

            AudioPlayer.Instance.PlayUIButtonSound();
            LanguageManager.instance.setLangeuage("Italian");
            transform.Find("setting/setting/chooseLanguage").gameObject.SetActive(false);
            SetChooseButton();
            isChina = false;
            RefreshText();
            if (SceneManager.GetActiveScene().name == "Start")
            {
                transform.parent.GetComponent<UI_Start>().ChangeSign();
            }
        });
        transform.Find("setting/setting/chooseLanguage/Content/btn_Dutch").GetComponent<Button>().onClick.AddListener(() => {

            AudioPlayer.Instance.PlayUIButtonSound();
            LanguageManager.instance.setLangeuage("Dutch");
            transform.Find("setting/setting/chooseLanguage").gameObject.SetActive(false);
            SetChooseButton();
            isChina = false;
            RefreshText();
            if (SceneManager.GetActiveScene().name == "Start")
            {
                transform.parent.GetComponent<UI_Start>().ChangeSign();
            }
        });
        // These two names match the ones Start checks, so startup and a later language choice
        // agree on when the china social group shows.
        transform.Find("setting/setting/chooseLanguage/Content/btn_SimplifiedChiese").GetComponent<Button>().onClick.AddListener(() => {

            AudioPlayer.Instance.PlayUIButtonSound();
            LanguageManager.instance.setLangeuage("ChineseSimplified");
            transform.Find("setting/setting/chooseLanguage").gameObject.SetActive(false);
            SetChooseButton();
            isChina = true;
            RefreshText();
            if (SceneManager.GetActiveScene().name == "Start")
            {
                transform.parent.GetComponent<UI_Start>().ChangeSign();
            }
        });
        transform.Find("setting/setting/chooseLanguage/Content/btn_TraditionalChinese").GetComponent<Button>().onClick.AddListener(() => {

            AudioPlayer.Instance.PlayUIButtonSound();
            LanguageManager.instance.setLangeuage("ChineseTraditional");
            transform.Find("setting/setting/chooseLanguage").gameObject.SetActive(false);
            SetChooseButton();
            isChina = true;
            RefreshText();
            if (SceneManager.GetActiveScene().name == "Start")
            {
                transform.parent.GetComponent<UI_Start>().ChangeSign();
            }
        });
        transform.Find("setting/setting/chooseLanguage/Content/btn_Korean").GetComponent<Button>().onClick.AddListener(() => {

            AudioPlayer.Instance.PlayUIButtonSound();
            LanguageManager.instance.setLangeuage("Korean");
            transform.Find("setting/setting/chooseLanguage").gameObject.SetActive(false);
            SetChooseButton();
            isChina = false;
            RefreshText();
            if (SceneManager.GetActiveScene().name == "Start")
            {
                transform.parent.GetComponent<UI_Start>().ChangeSign();
            }
        });
        transform.Find("setting/setting/chooseLanguage/Content/btn_Japanese").GetComponent<Button>().onClick.AddListener(() => {

            AudioPlayer.Instance.PlayUIButtonSound();
            LanguageManager.instance.setLangeuage("Japanese");
            transform.Find("setting/setting/chooseLanguage").gameObject.SetActive(false);
            SetChooseButton();
            isChina = false;
            RefreshText();
            if (SceneManager.GetActiveScene().name == "Start")
            {
                transform.parent.GetComponent<UI_Start>().ChangeSign();
            }
        });
        // Social buttons live under social/other or social/china, and RefreshText keeps only one
        // of those groups active, chosen by isChina.
        transform.Find("setting/social/other/btn_twtter").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (isAgeConfirm)
            {
                currentType = confirmType.twitter;
                transform.Find("number").gameObject.SetActive(true);
            }
            else
            {
                OpenWebPage.instance.OpenTwitter();
            }
        });
        // The youku button opens youkuUrl through OpenPage on both paths, while the other social
        // buttons call dedicated OpenWebPage methods.
        transform.Find("setting/social/china/btn_youku").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (isAgeConfirm)
            {
                currentType = confirmType.youku;
                transform.Find("number").gameObject.SetActive(true);
            }
            else
            {
                OpenWebPage.instance.OpenPage(youkuUrl);
            }
        });
        transform.Find("setting/social/other/btn_insta").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (isAgeConfirm)
            {
                currentType = confirmType.install;
                transform.Find("number").gameObject.SetActive(true);
            }
            else
            {
                OpenWebPage.instance.OpenINS();
            }
        });
        transform.Find("setting/social/other/btn_facebook").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (isAgeConfirm)
            {
                currentType = confirmType.facebook;
                transform.Find("number").gameObject.SetActive(true);
            }
            else
            {
                OpenWebPage.instance.OpenFacebook();
            }
        });

        transform.Find("setting/social/china/btn_microblog").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (isAgeConfirm)
            {
                currentType = confirmType.microblog;
                transform.Find("number").gameObject.SetActive(true);
            }
            else
            {
                OpenWebPage.instance.OpenWeibo();
            }
        });

        transform.Find("setting/social/other/btn_youtube").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (isAgeConfirm)
            {
                currentType = confirmType.youtube;
                transform.Find("number").gameObject.SetActive(true);
            }
            else
            {
                OpenWebPage.instance.OpenYoutube();
            }
        });
        // Closing reparents the panel under GameManager's GameObject and then deactivates it. The
        // digit buffer and currentType are left as they are.
        transform.Find("setting/btn_quit").GetComponent<Button>().onClick.AddListener(() =>
        {   
            AudioPlayer.Instance.PlayUIButtonSound();
            transform.SetParent(GameManager.instance.gameObject.transform);         
            gameObject.SetActive(false);
        });
        // Each digit button appends its digit only while fewer than four are typed, so further
        // presses are ignored. For example, pressing 1, 2, 3, 4, 5 leaves 1234 in the buffer and
        // on txt_date.
        transform.Find("number/btn_1").GetComponent<Button>().onClick.AddListener(() =>
        {    
            AudioPlayer.Instance.PlayUIButtonSound();
            if (date.Length < 4)
            {
                date.Append(1);
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });
        transform.Find("number/btn_2").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (date.Length < 4)
            {
                date.Append(2);
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });
        transform.Find("number/btn_3").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (date.Length < 4)
            {
                date.Append(3);
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });
        transform.Find("number/btn_4").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (date.Length < 4)
            {
                date.Append(4);
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });
        transform.Find("number/btn_5").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (date.Length < 4)
            {
                date.Append(5);
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });
        transform.Find("number/btn_6").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (date.Length < 4)
            {
                date.Append(6);
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });
        transform.Find("number/btn_7").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (date.Length < 4)
            {
                date.Append(7);
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });
        transform.Find("number/btn_8").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (date.Length < 4)
            {
                date.Append(8);
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });
        transform.Find("number/btn_9").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (date.Length < 4)
            {
                date.Append(9);
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });
        transform.Find("number/btn_0").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (date.Length < 4)
            {
                date.Append(0);
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });
        transform.Find("number/btn_check").GetComponent<Button>().onClick.AddListener(() => {
            AudioPlayer.Instance.PlayUIButtonSound();
            // The typed digits are parsed as a year; with no digits typed the year is 0. Either
            // that or a partial entry such as "19" falls outside the accepted range.
            int year;
            int.TryParse(date.ToString(), out year);
            // Accepts birth years from 100 to 16 years before the current year, both ends
            // included. A year 16 years back gives a difference of 16 and passes; 15 back gives 15
            // and fails; 101 back fails. Only the year is compared; month and day play no part.
            int currentYear = System.DateTime.Now.Year;
            if (currentYear - year >= 16 && currentYear - year <= 100)
            {
                transform.Find("number").gameObject.SetActive(false);
                // Clearing after a success makes the pad start empty the next time it opens.
                date.Remove(0,date.Length);
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
                // The about button's visibility is taken from IapManager.SwitchState with a fixed
                // switch name every time the check passes.
                transform.Find("setting/setting/btn_about").gameObject.SetActive(IapManager.instance.SwitchState("kefu"));
                // Passing the check opens the settings panel and carries out, once, the action a
                // guarded button left in currentType.
                transform.Find("setting").gameObject.SetActive(true);
                JumpToOther();
                currentType = confirmType.none;
            }
            else
            {
                // A rejected year only empties the buffer. The pad stays open and currentType
                // stays pending for another try.
                date.Remove(0, date.Length);
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });
        // Removes the last typed digit; with nothing typed, the press only plays the sound.
        transform.Find("number/btn_delete").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (date.Length > 0)
            {
                date.Remove(date.Length - 1,1);
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });

        transform.Find("number/btn_quit").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            // Leaving the pad also moves the panel under GameManager but hides only the pad,
            // leaving the rest of the panel as it was. An action a guarded button left pending is
            // dropped, so it never runs at a later accept.
            transform.SetParent(GameManager.instance.gameObject.transform);
            transform.Find("number").gameObject.SetActive(false);
            currentType = confirmType.none;
        });
    }


    /// <summary>
    /// Opens the age pad ahead of the general settings. It empties the buffer, hides setting, shows
    /// number, and arranges the subpanels under setting, so the general tab with the language list
    /// closed is what appears once btn_check reactivates setting. currentType is not touched, so
    /// when it is none the accepted check opens the settings and runs no action.
    /// </summary>
    public void normalSetting()
    {
        date.Remove(0, date.Length);
        transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
        // setting is hidden while its children are arranged. SetActive on a child of an inactive
        // parent only records activeSelf, so the chosen layout appears when the parent is
        // activated.
        transform.Find("setting").gameObject.SetActive(false);
        transform.Find("number").gameObject.SetActive(true);
        transform.Find("setting/setting").gameObject.SetActive(true);
        transform.Find("setting/setting/chooseLanguage").gameObject.SetActive(false);
        transform.Find("setting/score").gameObject.SetActive(false);
        transform.Find("setting/keepeye").gameObject.SetActive(false);
        transform.Find("setting/social").gameObject.SetActive(false);
    }
    /// <summary>
    /// Same steps as normalSetting, but it leaves the keepeye subpanel as the one shown after the
    /// check passes.
    /// </summary>
    public void KeepEyeSetting()
    {
        date.Remove(0, date.Length);
        transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
        transform.Find("setting").gameObject.SetActive(false);
        transform.Find("number").gameObject.SetActive(true);
        transform.Find("setting/setting").gameObject.SetActive(false);
        transform.Find("setting/score").gameObject.SetActive(false);
        transform.Find("setting/setting/chooseLanguage").gameObject.SetActive(false);
        transform.Find("setting/keepeye").gameObject.SetActive(true);
        transform.Find("setting/social").gameObject.SetActive(false);
    }


    /// <summary>
    /// Reloads the language table and rewrites the localized labels and their fonts. It empties the
    /// digit buffer first, so a year being typed is lost. The social group follows isChina, so
    /// callers must set isChina before calling.
    /// </summary>
    public void RefreshText()
    {
        date.Remove(0, date.Length);
        transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
        // Fetched again on each call, so a language just set through LanguageManager is picked up.
        UIjsondata = LanguageManager.instance.GetUILanguage();    
        SetChooseButton();
        if (isChina)
        {
            transform.Find("setting/social/china").gameObject.SetActive(true);
            transform.Find("setting/social/other").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("setting/social/china").gameObject.SetActive(false);
            transform.Find("setting/social/other").gameObject.SetActive(true);
        }

        // A key missing from the language data fails its lookup, which stops the method before the
        // labels after it are set.
        transform.Find("setting/setting/btn_removeadvertising/txt_removeadvertising").GetComponent<Text>().text = UIjsondata["Remove Ads"].ToString();
        transform.Find("setting/setting/btn_evaluation/txt_evaluation").GetComponent<Text>().text = UIjsondata["Rate Us"].ToString();
        transform.Find("setting/setting/btn_restore/txt_restore").GetComponent<Text>().text = UIjsondata["Restore"].ToString();
        transform.Find("setting/setting/btn_serviceTerms/txt_serviceTerms").GetComponent<Text>().text = UIjsondata["Service Terms"].ToString();
        transform.Find("setting/setting/btn_privacypolicy/txt_privacypolicy").GetComponent<Text>().text = UIjsondata["Privacy Policy"].ToString();
        transform.Find("setting/keepeye/txt_model").GetComponent<Text>().text = UIjsondata["Eyesight Protection"].ToString();
        transform.Find("setting/keepeye/choosetime/txt_gametime").GetComponent<Text>().text = UIjsondata["Playing Time"].ToString();
        transform.Find("setting/keepeye/choosetime/txt_relaxtime").GetComponent<Text>().text = UIjsondata["Break Time"].ToString();
        // Both social groups get their labels on every call, including the inactive one, because
        // Transform.Find also reaches inactive children. So switching groups later needs no extra
        // refresh.
        transform.Find("setting/social/china/btn_wechat/txt_attention").GetComponent<Text>().text = UIjsondata["Follow Us"].ToString();
        transform.Find("setting/social/other/btn_twtter/txt_attention").GetComponent<Text>().text = UIjsondata["Follow Us"].ToString();
        transform.Find("setting/social/china/btn_youku/txt_attention").GetComponent<Text>().text = UIjsondata["Follow Us"].ToString();
        transform.Find("setting/social/other/btn_insta/txt_attention").GetComponent<Text>().text = UIjsondata["Follow Us"].ToString();
        transform.Find("setting/social/other/btn_facebook/txt_attention").GetComponent<Text>().text = UIjsondata["Follow Us"].ToString();
        transform.Find("setting/social/china/btn_microblog/txt_attention").GetComponent<Text>().text = UIjsondata["Follow Us"].ToString();
        transform.Find("setting/social/other/btn_youtube/txt_attention").GetComponent<Text>().text = UIjsondata["Follow Us"].ToString();
        transform.Find("number/txt_msg1").GetComponent<Text>().text = UIjsondata["Are you a grown-up?"].ToString();
        transform.Find("number/txt_msg2").GetComponent<Text>().text = UIjsondata["Please enter your year of birth."].ToString();
        transform.Find("number/txt_msg3").GetComponent<Text>().text = UIjsondata["Message"].ToString();


        // The same eighteen Text components whose text was set above get LanguageManager's current
        // font, one call per component.
        transform.Find("setting/setting/btn_removeadvertising/txt_removeadvertising").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("setting/setting/btn_evaluation/txt_evaluation").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("setting/setting/btn_restore/txt_restore").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("setting/setting/btn_serviceTerms/txt_serviceTerms").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("setting/setting/btn_privacypolicy/txt_privacypolicy").GetComponent<Text>().font = LanguageManager.instance.GetFont();        
        transform.Find("setting/keepeye/txt_model").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("setting/keepeye/choosetime/txt_gametime").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("setting/keepeye/choosetime/txt_relaxtime").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("setting/social/china/btn_wechat/txt_attention").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("setting/social/other/btn_twtter/txt_attention").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("setting/social/china/btn_youku/txt_attention").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("setting/social/other/btn_insta/txt_attention").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("setting/social/other/btn_facebook/txt_attention").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("setting/social/china/btn_microblog/txt_attention").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("setting/social/other/btn_youtube/txt_attention").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("number/txt_msg1").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("number/txt_msg2").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("number/txt_msg3").GetComponent<Text>().font = LanguageManager.instance.GetFont();

        
    }

    /// <summary>
    /// Reports the new mode to GameManager at once, then slides the knob for 0.1 seconds with
    /// DOTween. The visible switch between knobs, and the time choices, change only in the
    /// completion callback.
    /// </summary>
    private void ModelToggleValueChanged(bool isOn)
    {

        GameManager.instance.OpenKeepEyeModel(isOn);

        if (isOn)
        {        
            // Turning on slides ball_close to x 48, then swaps it for ball_open. It puts
            // ball_close back at (-50, -5), its off position, so the next slide from off starts
            // there.
            transform.Find("setting/keepeye/Model/ball_close").GetComponent<RectTransform>().DOAnchorPosX(48.00f, 0.1f).OnComplete(() =>
           {
               // This RefreshText call also clears any digits typed on the pad.
               RefreshText();
               transform.Find("setting/keepeye/Model/ball_close").gameObject.SetActive(false);
               transform.Find("setting/keepeye/Model/ball_open").gameObject.SetActive(true);
               transform.Find("setting/keepeye/Model/ball_close").GetComponent<RectTransform>().anchoredPosition = new Vector2(-50.00f, -5.00f);
               transform.Find("setting/keepeye/choosetime").gameObject.SetActive(true);
               // Forcing the 60- and 2-minute toggles on fires their listeners whenever the value
               // changes. So SetGameTime(3600) and SetRelaxTime(120) replace earlier choices each
               // time the mode is switched on.
               transform.Find("setting/keepeye/choosetime/GameTime/60minutes").GetComponent<Toggle>().isOn = true;
               transform.Find("setting/keepeye/choosetime/RelaxTime/2minutes").GetComponent<Toggle>().isOn = true;
           });
        }
        else
        {
            // Turning off mirrors this: ball_open slides to x -50, the knobs swap, ball_open
            // returns to (48, -5), and the time choices are hidden.
            transform.Find("setting/keepeye/Model/ball_open").GetComponent<RectTransform>().DOAnchorPosX(-50.00f, 0.1f).OnComplete(() =>
           {
               transform.Find("setting/keepeye/Model/ball_open").gameObject.SetActive(false);
               transform.Find("setting/keepeye/Model/ball_close").gameObject.SetActive(true);
               transform.Find("setting/keepeye/Model/ball_open").GetComponent<RectTransform>().anchoredPosition = new Vector2(48.00f, -5.00f);
               transform.Find("setting/keepeye/choosetime").gameObject.SetActive(false);

               //关闭放松页面
               if (GameObject.Find("Canvas/RelaxPage"))
               {
                   // GameObject.Find sees only active objects, so an inactive relax page is not
                   // removed here.
                   Destroy(GameObject.Find("Canvas/RelaxPage").gameObject);
               }
           });
        }
        
    }

    /// <summary>
    /// Reads the Language key straight from LanguageManager rather than from UIjsondata. So it
    /// shows the new language even when called before RefreshText reloads the cache, which is the
    /// order the language buttons use.
    /// </summary>
    private void SetChooseButton()
    {
        transform.Find("setting/setting/btn_chooselanguage/txt_chooselanguage").GetComponent<Text>().text = LanguageManager.instance.GetUILanguage()["Language"].ToString() ;
        transform.Find("setting/setting/btn_chooselanguage/txt_chooselanguage").GetComponent<Text>().font = LanguageManager.instance.GetFont();
    }


    /// <summary>
    /// Runs the action stored in currentType; a value with no case, such as none, does nothing. The
    /// caller resets currentType afterwards.
    /// </summary>
    void JumpToOther()
    {
        switch (currentType)
        {
               
            // The accepted rating action calls OpenEvaluationAppstore, not the
            // Application.OpenURL(storeUrl) call the direct path makes.
            case confirmType.evalute:
                OpenWebPage.instance.OpenEvaluationAppstore();
                
                break;
            case confirmType.facebook:
                OpenWebPage.instance.OpenFacebook();
                break;
            case confirmType.install:            
                OpenWebPage.instance.OpenINS();
                break;
            case confirmType.microblog:      
                OpenWebPage.instance.OpenWeibo();
                break;
            case confirmType.privacyPolicy:
                OpenWebPage.instance.OpenPage(privacyUrl);
                break;
            case confirmType.serviceTerms:
                OpenWebPage.instance.OpenPage(serviceUrl);
                break;
            // Repeats the direct share steps: a texture from Image/Share/ plus the language name,
            // encoded to PNG, shared with single-space text.
            case confirmType.share:
                Texture2D readTexture = Resources.Load<Texture2D>(shareTexPath + LanguageManager.instance.GetLanguageName());
                Debug.Log(shareTexPath + LanguageManager.instance.GetLanguageName());
                OpenWebPage.instance.ShareToAll(" ", readTexture.EncodeToPNG());
                break;
            case confirmType.twitter:
                OpenWebPage.instance.OpenTwitter();
                break;
            case confirmType.youku:
                OpenWebPage.instance.OpenPage(youkuUrl);
                break;
            case confirmType.youtube:            
                OpenWebPage.instance.OpenYoutube();
                break;
        }
    }


    /// <summary>
    /// In this class, storeUrl is opened only by the direct rating path, while serviceUrl,
    /// privacyUrl and youkuUrl are used both by the direct handlers and by JumpToOther.
    /// </summary>
    public const string storeUrl = "https://play.google.com/store/apps/details?id=com.example.logical3";
    private const string serviceUrl = "http://www.examplestudio.example/ios/Terms_of_sevrice.html";
    private const string privacyUrl = "http://www.examplestudio.example/ios/Privacy_policy.html";
    private const string wechatUrl = "https://mp.weixin.qq.com/mp/profile_ext?action=home&__biz=YOUR_WECHAT_BIZ_ID&scene=124#wechat_redirect";
    public const string twtterUrl = "http://twitter.com/ExampleStudio";
    private const string youkuUrl = "http://i.youku.com/examplestudio";
    public const string instaUrl = "http://www.instagram.com/examplestudiogames/";
    public const string facebookUrl = "http://www.facebook.com/examplestudiogame";
    public const string microblogUrl = "http://weibo.com/examplestudio";
    public const string youtubeUrl = "https://www.youtube.com/channel/YOUR_CHANNEL_ID";

    /// <summary>
    /// Chooses the china or the other social group in RefreshText. It stays false until Start reads
    /// the language name, and each language button updates it.
    /// </summary>
    private bool isChina = false;
}
