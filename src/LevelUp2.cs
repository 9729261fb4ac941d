/*
 * Runs a level-up celebration. On start it plays the level-up sound, hides the balloon template
 * and shows a native ad in the middle of the screen. Later, ShowLevelUp or ShowTrainLevelUp spawns
 * 35 to 39 physics balloons from the template, sets the sprite folder in TexPath and turns on
 * clickballon. From then on, Update pops any balloon under a held pointer by swapping to its
 * second sprite, fading it out and destroying it. Quitting hides the ad and loads the Start scene,
 * and OnDestroy hides the ad again on any other teardown.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelUp2 : MonoBehaviour {
    /// <summary>
    /// Inactive template for every balloon. Clones take its parent and its y position, and Update
    /// expects each clone to carry a SpriteRenderer, a Rigidbody2D and a BoxCollider2D.
    /// </summary>
    public Transform bubblePrefab;
    /// <summary>
    /// Resources folder prefix that Update joins with "balloonN-2" to load a popped sprite. It
    /// stays empty until a Show method sets it to the same folder the spawn sprites came from.
    /// </summary>
    string TexPath=string.Empty;
    bool isFirst = true;
    string koalaTexPath = string.Empty;
    string dir = "";
    int frameCount = 15;
    int fps = 10;
    /// <summary>
    /// Gate for Update's popping logic; it is false until a Show method has spawned balloons and is
    /// never reset here.
    /// </summary>
    bool clickballon;
    int currentFrame;
    // Use this for initialization
    void Start () {
        AudioPlayer.Instance.PlaySound("levelup",1f,0f);
        bubblePrefab.gameObject.SetActive(false);
        // The rect starts a quarter of the way in and spans half the screen in each direction: on
        // a 1920x1080 screen it starts at (480, 270) and is 960 by 540.
        ADManager.instance.ShowNativeAd2("levelup", new Rect(Screen.width / 4f, Screen.height / 4f, Screen.width / 2f, Screen.height / 2f));
    }
    float timeAdd = 0;
    Texture2D lastTexture = null;
    // Update is called once per frame
    void Update () {
        if (clickballon)
        {
            // GetMouseButton is true on every frame the button is held, so dragging across
            // balloons pops each one the pointer passes over.
            if (Input.GetMouseButton(0))
            {
                Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // A zero direction makes the cast test only the point under the pointer, returning
                // the collider that contains that point, if any.
                RaycastHit2D hit = Physics2D.Raycast(mousePosition, Vector2.zero);
                if (hit.collider != null)
                {
                    // Only objects tagged "game" and named with a digit from 1 to 8 are popped.
                    // The Show methods name each clone after its sprite variant, so the name
                    // selects the matching popped sprite.
                    if (hit.collider.gameObject.tag == "game")
                    {
                        if (hit.collider.gameObject.name == "1")
                        {
                            AudioPlayer.Instance.PlayUIButtonSound();
                            // Disabling the collider first stops later frames of the same hold
                            // from hitting this balloon again and replaying the sound while it
                            // fades.
                            hit.collider.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                            // For example, a balloon named 3 spawned by ShowLevelUp loads
                            // LevelUp2/ballon/balloon3-2.
                            hit.collider.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(TexPath+"balloon1-2");
                            // The object is destroyed only after the half-second fade to zero
                            // alpha completes.
                            hit.collider.gameObject.GetComponent<SpriteRenderer>().DOFade(0, 0.5f).OnComplete(delegate ()
                            {
                                Destroy(hit.collider.gameObject);
                            });
                        }
                        else if (hit.collider.gameObject.name == "2")
                        {
                            AudioPlayer.Instance.PlayUIButtonSound();
                            hit.collider.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                            hit.collider.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(TexPath + "balloon2-2");
                            hit.collider.gameObject.GetComponent<SpriteRenderer>().DOFade(0, 0.5f).OnComplete(delegate ()
                            {
                                Destroy(hit.collider.gameObject);
                            });
                        }
                            else if (hit.collider.gameObject.name == "3")
                        {
                            AudioPlayer.Instance.PlayUIButtonSound();
                            hit.collider.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                            hit.collider.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(TexPath + "balloon3-2");
                            hit.collider.gameObject.GetComponent<SpriteRenderer>().DOFade(0, 0.5f).OnComplete(delegate ()
                            {
                                Destroy(hit.collider.gameObject);
                            });
                        }
                        else if (hit.collider.gameObject.name == "4")
                        {
                            AudioPlayer.Instance.PlayUIButtonSound();
                            hit.collider.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                            hit.collider.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(TexPath + "balloon4-2");
                            hit.collider.gameObject.GetComponent<SpriteRenderer>().DOFade(0, 0.5f).OnComplete(delegate ()
                            {
                                Destroy(hit.collider.gameObject);
                            });
                        }
                        else if (hit.collider.gameObject.name == "5")
                        {
                            AudioPlayer.Instance.PlayUIButtonSound();
                            hit.collider.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                            hit.collider.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(TexPath + "balloon5-2");
                            hit.collider.gameObject.GetComponent<SpriteRenderer>().DOFade(0, 0.5f).OnComplete(delegate ()
                            {
                                Destroy(hit.collider.gameObject);
                            });
                        }
                        else if (hit.collider.gameObject.name == "6")
                        {
                            AudioPlayer.Instance.PlayUIButtonSound();
                            hit.collider.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                            hit.collider.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(TexPath + "balloon6-2");
                            hit.collider.gameObject.GetComponent<SpriteRenderer>().DOFade(0, 0.5f).OnComplete(delegate ()
                            {
                                Destroy(hit.collider.gameObject);
                            });
                        }
                        else if (hit.collider.gameObject.name == "7")
                        {
                            AudioPlayer.Instance.PlayUIButtonSound();
                            hit.collider.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                            hit.collider.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(TexPath + "balloon7-2");
                            hit.collider.gameObject.GetComponent<SpriteRenderer>().DOFade(0, 0.5f).OnComplete(delegate ()
                            {
                                Destroy(hit.collider.gameObject);
                            });
                        }
                        else if (hit.collider.gameObject.name == "8")
                        {
                            // Same steps for variant 8, the highest value the Show methods'
                            // Random.Range(1, 9) produces.
                            AudioPlayer.Instance.PlayUIButtonSound();
                            hit.collider.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                            hit.collider.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(TexPath + "balloon8-2");
                            hit.collider.gameObject.GetComponent<SpriteRenderer>().DOFade(0, 0.5f).OnComplete(delegate ()
                            {
                                Destroy(hit.collider.gameObject);
                            });
                        }
                    }
                }
            }
        }       
    }

    /// <summary>
    /// Spawns the regular level-up balloon burst and enables popping. Each call adds a new batch,
    /// and earlier balloons are not removed here.
    /// </summary>
    public void ShowLevelUp()
    {
        TexPath = "LevelUp2/ballon/";
        // Integer Random.Range excludes its maximum, so this yields 35 to 39 balloons.
        int balloonCount = Random.Range(35, 40);
        for (int i = 0; i < balloonCount; i++)
        {
            Transform balloon = Instantiate(bubblePrefab.gameObject).transform;
            // Gives variant 1 to 8, the same set of names Update handles; the clone's name carries
            // this value to Update.
            string variant = Random.Range(1, 9).ToString();
            string path = string.Format("LevelUp2/ballon/balloon{0}-1", variant);
            balloon.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(path);
            balloon.name = variant;
            balloon.gameObject.SetActive(true);
            balloon.parent = bubblePrefab.parent;
            // The spread is 8 units wide around this object's x. With this object at x = 2, for
            // example, a balloon lands between -2 and 6, while y comes from the template.
            balloon.position = new Vector3(Random.Range(-4.0f, 4.0f) + transform.position.x,
                bubblePrefab.position.y, 0.0f);

            float MinX = -0.2f;
            float MaxX = 0.2f;
            float MinY = 15f;
            float MaxY = 30f;
            // Float Random.Range includes both ends, so the upward impulse is 15 to 30, with
            // sideways drift of at most 0.2 either way.
            float forceX = Random.Range(MinX, MaxX);
            float forceY = Random.Range(MinY, MaxY);
            balloon.GetComponent<Rigidbody2D>().AddForce(new Vector2(forceX, forceY), ForceMode2D.Impulse);
            // The velocity is also assigned directly, with no horizontal part and 0.1 to 4 upward.
            balloon.GetComponent<Rigidbody2D>().velocity = new Vector2(0, Random.Range(0.1f, 4));
            Sequence sq = DOTween.Sequence();
            // Tweens each clone's scale to 1 over half a second, so a template stored at another
            // scale grows or shrinks into place.
            sq.Append(balloon.DOScale(Vector3.one, .5f));
            sq.AppendCallback(delegate ()
            {

            });
        }
        clickballon = true;
        
    }


    /// <summary>
    /// Same spawn as ShowLevelUp, but it uses the LevelUp2/LevelUp sprite folder for both the spawn
    /// and popped sprites.
    /// </summary>
    public void ShowTrainLevelUp()
    {
        TexPath = "LevelUp2/LevelUp/";
        int balloonCount = Random.Range(35, 40);
        for (int i = 0; i < balloonCount; i++)
        {
            Transform balloon = Instantiate(bubblePrefab.gameObject).transform;
            string variant = Random.Range(1, 9).ToString();
            string path = string.Format("LevelUp2/LevelUp/balloon{0}-1", variant);
            balloon.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(path);
            balloon.name = variant;
            balloon.gameObject.SetActive(true);
            balloon.parent = bubblePrefab.parent;
            // Unlike ShowLevelUp, x is a fixed world range from -8 to 12 that ignores this
            // object's position.
            balloon.position = new Vector3(Random.Range(-8.0f, 12.0f),
                bubblePrefab.position.y, 0.0f);
            float MinX = -0.2f;
            float MaxX = 0.2f;
            float MinY = 15f;
            float MaxY = 30f;
            float forceX = Random.Range(MinX, MaxX);
            float forceY = Random.Range(MinY, MaxY);
            balloon.GetComponent<Rigidbody2D>().AddForce(new Vector2(forceX, forceY), ForceMode2D.Impulse);
            balloon.GetComponent<Rigidbody2D>().velocity = new Vector2(0, Random.Range(0.1f, 4));
            Sequence sq = DOTween.Sequence();
            sq.Append(balloon.DOScale(Vector3.one, .5f));
            sq.AppendCallback(delegate ()
            {

            });
        }
        clickballon = true;
    }

    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        ADManager.instance.HideNativeAd();
        SceneManager.LoadScene("Start");
        // Destroy runs at the end of the frame, so the parent is still removed after LoadScene has
        // been requested.
        GameObject.Destroy(this.transform.parent.gameObject);
    }
    private void OnDestroy()
    {
        // Hides the ad on every teardown, including a scene change, so the ad shown in Start does
        // not outlive this object.
        ADManager.instance.HideNativeAd();
    }
}
