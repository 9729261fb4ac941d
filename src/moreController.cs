/*
 * Builds a scrolling "more games" panel from a JSON list of entries, each holding mainID,
 * ChineseInfo, EnglishInfo and DownLoadPath. Start reads the JSON from the cached text file in
 * persistent data or, failing that, from a bundled Resources text asset, then picks a horizontal
 * or vertical layout by screen orientation and instantiates one prefab cell per entry. A cell's
 * images come from downloaded PNG files when the JSON was read from disk, or from Resources
 * otherwise. Each icon sprite is collected so Update can flip the "btn_more" button through them
 * every three seconds. moreInfo.instance must already be set, which moreInfo's Awake does.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections.Generic;
using UnityEngine.Networking;
using LitJson;
using DG.Tweening;
using UnityEngine.Events;
public class moreController : MonoBehaviour
{
    private string PrefabPath = "MoreImage/Prefab/cell";
    private string AppStoreURL = "https://itunes.apple.com/cn/app/id";
    private string GooglePlayURL = "https://play.google.com/store/apps/details?id=";

    private string bgPath = "MoreImage/bg/";
    private string logoPath = "MoreImage/logo/";

    private string jsonStr = string.Empty;
    private Transform currentContent;
    private static string localTxTpath = "/more.txt";

    private List<Sprite> allSprite = new List<Sprite>();
    /// <summary>
    /// Not read anywhere in this class; the icon and background paths used for loading are logoPath
    /// and bgPath.
    /// </summary>
    private string saveiconBgPath = "/MoreImage/iconbg/";

    /// <summary>
    /// True when the JSON came from persistent data, which tells the cell loop to read images from
    /// disk rather than from Resources.
    /// </summary>
    private bool isloaded = false;

    void Start()
    {
        // Overwrites the shared static path so it names the same cache file that
        // moreInfo.CheckDownloadFinished writes.
        localTxTpath = "/more_googleplay.txt";
        transform.Find("btn_more").GetComponent<Image>().sprite = Resources.Load<Sprite>("MoreImage/logo/space");
        transform.Find("bg").gameObject.SetActive(true);

        // moreInfo sets this flag only after every logo and background has been saved and the JSON
        // has been written to this file, or when the server version matches the stored one.
        if (moreInfo.instance.isFinishUpdate)
        {
            FileInfo file = new FileInfo(Application.persistentDataPath + localTxTpath);
            StreamReader sr = file.OpenText();
            jsonStr = sr.ReadToEnd();
            sr.Close();
            sr.Dispose();
            isloaded = true;
        }
        else
        {
            // An earlier completed download leaves this file behind, so it is used even when this
            // session's update has not finished.
            if (File.Exists(Application.persistentDataPath + localTxTpath))
            {
                //local
                FileInfo file = new FileInfo(Application.persistentDataPath + localTxTpath);
                StreamReader sr = file.OpenText();
                jsonStr = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
                isloaded = true;
                Debug.Log(jsonStr);
            }
            else
            {
                //load res
                TextAsset txt = Resources.Load<TextAsset>("MoreImage/more_googleplay");
                jsonStr = txt.text;
                Debug.Log(jsonStr);

            }


        }

        JsonData jd = JsonMapper.ToObject(jsonStr);
        int count = jd.Count;
        if (Screen.width > Screen.height)
        {
            currentContent = transform.Find("more/Rect/Content_h").transform;
            // Integer ceiling of count/2, for example 5 entries give 3 and 4 entries give 2.
            int lineNum = count % 2 == 1 ? count / 2 + 1 : count / 2;
            // Content width grows 480 per step plus a 200 margin, for example 3 steps give 1640.
            currentContent.GetComponent<RectTransform>().sizeDelta = new Vector2(480 * lineNum + 200, 819);
            // Shifts the content right by half its width, for example 820 for a width of 1640. The
            // value is always even, so the integer division is exact.
            currentContent.GetComponent<RectTransform>().anchoredPosition = new Vector2((480 * lineNum + 200) / 2, 0);
            transform.Find("more/Rect").GetComponent<ScrollRect>().horizontal = true;
            transform.Find("btn_more").transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            transform.Find("more/btn_quit").transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            transform.Find("bg").transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        }
        else
        {
            currentContent = transform.Find("more/Rect/Content_v").transform;
            int lineNum = count % 2 == 1 ? count / 2 + 1 : count / 2;
            // Portrait layout grows in height instead, for example 2 steps give 984 by 1000, moved
            // down by 500 at the next line.
            currentContent.GetComponent<RectTransform>().sizeDelta = new Vector2(984, 400 * lineNum + 200);
            currentContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(25, -(400 * lineNum + 200) / 2);
            transform.Find("more/Rect").GetComponent<ScrollRect>().vertical = true;
            // Portrait enlarges the main button, quit button and background to 1.4 times.
            transform.Find("btn_more").transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
            transform.Find("more/btn_quit").transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
            transform.Find("bg").transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);

        }
        // The ScrollRect is pointed at whichever container was chosen, so the unused container is
        // not scrolled.
        transform.Find("more/Rect").GetComponent<ScrollRect>().content = currentContent.GetComponent<RectTransform>();

        // Chosen once and assigned to both text fields of every cell. Chinese languages get a
        // separate font.
        Font newFont;
        if (LanguageManager.instance.GetLanguageName() == "ChineseSimplified" ||
            LanguageManager.instance.GetLanguageName() == "ChineseTraditional")
        {
            newFont = Resources.Load("Font/ChineseSimplified") as Font;

        }
        else
        {
            newFont = Resources.Load("Font/English") as Font;

        }

        for (int i = 0; i < jd.Count; i++)
        {
            GameObject content = Resources.Load(PrefabPath) as GameObject;
            content = Instantiate(content);
            // SetParent keeps world transforms by default, which can alter the local scale, so the
            // scale is reset on the next line.
            content.transform.SetParent(currentContent);
            content.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);
            // When false, the images are bundled assets named by mainID. When true, they are PNGs
            // that moreInfo saved under persistent data.
            if (!isloaded)
            {
                content.transform.Find("bg_game").GetComponent<Image>().sprite = Resources.Load<Sprite>(bgPath + jd[i]["mainID"].ToString());
                content.transform.Find("bg_icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(logoPath + jd[i]["mainID"].ToString());
            }

            else
            {
                content.transform.Find("bg_game").GetComponent<Image>().sprite = LoadBgFromLocal(jd[i]["mainID"].ToString());
                content.transform.Find("bg_icon").GetComponent<Image>().sprite = LoadLogoFromLocal(jd[i]["mainID"].ToString());

            }
            // Collects each icon in list order for the rotating button in Update.
            allSprite.Add(content.transform.Find("bg_icon").GetComponent<Image>().sprite);


            content.transform.Find("bg_download/txt_download").GetComponent<Text>().font = newFont;
            content.transform.Find("txt_info").GetComponent<Text>().font = newFont;
            // Names the cell after its mainID.
            content.name = jd[i]["mainID"].ToString();

            if (LanguageManager.instance.GetLanguageName() == "ChineseSimplified" ||
                LanguageManager.instance.GetLanguageName() == "ChineseTraditional")
            {
                content.transform.Find("txt_info").GetComponent<Text>().text = jd[i]["ChineseInfo"].ToString();
                content.transform.Find("bg_download/txt_download").GetComponent<Text>().text = "下载";
            }
            else
            {
                content.transform.Find("txt_info").GetComponent<Text>().text = jd[i]["EnglishInfo"].ToString();
                content.transform.Find("bg_download/txt_download").GetComponent<Text>().text = "Download";
            }

            // Copied into a local before the lambda is built, because the for loop's i is shared
            // by all closures and would hold jd.Count by the time a button is clicked.
            string tempId = jd[i]["DownLoadPath"].ToString();
            content.transform.Find("btn_more").GetComponent<Button>().onClick.AddListener(() =>
            {
                Application.OpenURL(GooglePlayURL + tempId);

            });
        }

        // The main button only shows the panel. Cells and layout were already built above.
        transform.Find("btn_more").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            transform.Find("more").gameObject.SetActive(true);

        });

        transform.Find("more/btn_quit").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            backMore();
        });

    }
    private float timer = 0;
    private int currentBgNum = 0;
    /// <summary>
    /// Every 3 seconds the index advances and wraps after the last icon, so with 3 icons it shows
    /// 1, 2, 0, 1 and so on. Resetting timer to 0 discards any overshoot past 3.
    /// </summary>
    void Update()
    {
        if (timer < 3.0f)
        {
            timer += Time.deltaTime;
        }
        else
        {
            timer = 0;
            if (currentBgNum == allSprite.Count - 1)
            {
                currentBgNum = 0;
            }
            else
            {
                currentBgNum++;
            }
            transform.Find("btn_more").GetComponent<Image>().sprite = allSprite[currentBgNum];
            // The button is turned edge-on around Y, then DOTween rotates it back to face the
            // camera over 0.5 s, so each new icon flips into view.
            transform.Find("btn_more").GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 90, 0);
            transform.Find("btn_more").GetComponent<RectTransform>().DORotateQuaternion(Quaternion.Euler(0, 0, 0), 0.5f);
        }
    }

    private void backMore()
    {
        transform.Find("more").gameObject.SetActive(false);
    }

    /// <summary>
    /// Reads the whole file into memory, then decodes it. The path "/MoreImage/bg/&lt;id&gt;.png"
    /// matches where moreInfo.SaveBgtoLocalPath writes.
    /// </summary>
    private Sprite LoadBgFromLocal(string texName)
    {
        FileStream fielStream = new FileStream(Application.persistentDataPath + "/" + bgPath + texName + ".png", FileMode.Open, FileAccess.Read);
        fielStream.Seek(0, SeekOrigin.Begin);
        byte[] bytes = new byte[fielStream.Length];
        fielStream.Read(bytes, 0, (int)fielStream.Length);
        fielStream.Close();
        fielStream.Dispose();
        fielStream = null;

        int width = 434;
        int height = 240;

        // The 434x240 size is only initial. LoadImage resizes the texture to the PNG's own
        // dimensions, which is why the sprite rect uses texture.width and height.
        Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
        texture.LoadImage(bytes);
        // The sprite covers the whole texture and is centred on its pivot.
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

    }

    /// <summary>
    /// Same as LoadBgFromLocal but reads from the logo folder that moreInfo.SaveLogotoLocalPath
    /// fills, starting from a 108x108 texture.
    /// </summary>
    private Sprite LoadLogoFromLocal(string texName)
    {
        FileStream fielStream = new FileStream(Application.persistentDataPath + "/" + logoPath + texName + ".png", FileMode.Open, FileAccess.Read);
        fielStream.Seek(0, SeekOrigin.Begin);
        byte[] bytes = new byte[fielStream.Length];
        fielStream.Read(bytes, 0, (int)fielStream.Length);
        fielStream.Close();
        fielStream.Dispose();
        fielStream = null;

        int width = 108;
        int height = 108;

        Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
        texture.LoadImage(bytes);
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

    }

    /// <summary>
    /// Same decoding steps as LoadLogoFromLocal, but takes a full file path instead of a mainID.
    /// </summary>
    private Sprite loadImage(string imagePath)
    {
        FileStream fielStream = new FileStream(imagePath, FileMode.Open, FileAccess.Read);
        fielStream.Seek(0, SeekOrigin.Begin);
        byte[] bytes = new byte[fielStream.Length];
        fielStream.Read(bytes, 0, (int)fielStream.Length);
        fielStream.Close();
        fielStream.Dispose();
        fielStream = null;

        int width = 108;
        int height = 108;

        Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
        texture.LoadImage(bytes);
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

    }

    protected ParentalGate parentalGate;
    public bool isConfirm = false;
    private string moreUrl;

    /// <summary>
    /// Opens moreUrl, then detaches both handlers and destroys the gate. Removing a new UnityAction
    /// works because delegates compare equal by target and method.
    /// </summary>
    private void OnParentAgree()
    {
        OpenWebPage.instance.OpenPage(moreUrl);
        this.parentalGate.onParentAgree -= new UnityAction(OnParentAgree);
        this.parentalGate.onParentNotAgree -= new UnityAction(OnParentNotAgree);
        GameObject.Destroy(this.parentalGate.gameObject);

    }

    /// <summary>
    /// Same cleanup as OnParentAgree without opening any page.
    /// </summary>
    private void OnParentNotAgree()
    {
        this.parentalGate.onParentAgree -= new UnityAction(OnParentAgree);
        this.parentalGate.onParentNotAgree -= new UnityAction(OnParentNotAgree);
        GameObject.Destroy(this.parentalGate.gameObject);
    }

}
