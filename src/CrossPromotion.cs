/*
 * Loads a cross-promotion feed: the single persistent instance downloads JSON from ApiUrl and
 * deserializes it into Data. It then fetches the featured image and each list entry's image
 * concurrently, filling the featured panel and one instantiated tab per game. IsDataLoaded turns
 * true only after both the featured panel and the last list entry finish. Show and Hide animate
 * the panel in and out with DOTween, fading the back panel and sliding the front one.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CrossPromotion : MonoBehaviour
{
    [HideInInspector]
    public static CrossPromotion Instance;
    [SerializeField]
    private string ApiUrl;
    private string json;
    [SerializeField]
    private GameObject ListParent;
    [SerializeField]
    private GameObject tab;
    [SerializeField]
    private GameObject FeaturePanel;
    [SerializeField]
    private GameObject FrontPanel;
    [SerializeField]
    private GameObject BackPanel;
    [SerializeField]
    private float PanelUpPosY;
    [SerializeField]
    private float PanelDownY;

    private bool IsListDataLoaded, ISFeatureDataLoaded;
    public bool IsDataLoaded;

    /// <summary>
    /// Keeps the first instance alive across scene loads and destroys any later copy.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        if (Instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        StartCoroutine(SendRequest());
    }
    Data data; WWW www;
    /// <summary>
    /// On a download error only a log line is written; no UI is filled and IsDataLoaded stays
    /// false.
    /// </summary>
    IEnumerator SendRequest()
    {
        www = new WWW(ApiUrl);
        yield return www;

        if (www.error == null)
        {
            json = www.text;
            data = JsonConvert.DeserializeObject<Data>(json);
            ApplyDataOnUi();
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
        }
    }

    void ApplyDataOnUi()
    {
        StartCoroutine(ShowFeatureImage());
        StartCoroutine(ShowListData());
    }

    /// <summary>
    /// Waits one frame, then starts one LoadTab per entry; they run concurrently, so tabs are
    /// parented in the order their images finish downloading, not list order.
    /// </summary>
    IEnumerator ShowListData()
    {
        yield return null;

        for (int i = 0; i < data.list.Count; i++)
        {
            StartCoroutine(LoadTab(data.list[i]));
        }
    }

    IEnumerator LoadTab(GameApi tabdata)
    {
        WWW www = new WWW(tabdata.limage);
        yield return www;
        GameObject tabInstance = Instantiate(tab, ListParent.transform);

        Texture2D texture = www.texture;
        tabInstance.transform.Find("icon").GetComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

        tabInstance.transform.Find("icon").GetComponent<Image>().DOFade(1f, 0.8f);
        tabInstance.transform.Find("Title").GetComponent<Text>().text = tabdata.name;

        // Example with stars "3.5": stars 1 to 3 get full fill, point is 0.5 and star 4 gets half
        // fill. A value of 5 gives lastChild 6, which is skipped. An unparseable value gives 0 and
        // sets star 1 to zero fill. A value of 0.5 skips the loop and half-fills star 1.
        float starCount = 0;
        float.TryParse(tabdata.stars, out starCount);
        if (starCount >= 1 && starCount <= 5)
        {
            for(int i=1;i<=starCount; i++) 
            {
                tabInstance.transform.Find("Star_"+ i).Find("front").gameObject.GetComponent<Image>().fillAmount = 1;

            }
        }

        float point = starCount - (int)starCount;
        int lastChild = (int)starCount + 1;

        if (lastChild >= 1 && lastChild <= 5)
        {
            tabInstance.transform.Find("Star_" + lastChild).Find("front").gameObject.GetComponent<Image>().fillAmount = point;
        }

        // Each editor maps to the matching store link; on other platforms the button gets no
        // listener.
        if ((Application.platform == RuntimePlatform.Android) || Application.platform == RuntimePlatform.WindowsEditor)
        {
            tabInstance.transform.Find("Button").GetComponent<Button>().onClick.AddListener(() => Application.OpenURL(tabdata.andriodlink));
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            tabInstance.transform.Find("Button").GetComponent<Button>().onClick.AddListener(() => Application.OpenURL(tabdata.ioslink));
        }

        // Completion is tied to the last entry in list order, found by reference, so it can fire
        // while earlier entries are still downloading.
        if (data.list.IndexOf(tabdata) == data.list.Count - 1) 
        {
            IsListDataLoaded = true;
            if (ISFeatureDataLoaded) 
            {
                IsDataLoaded = true;
            }
        }
    }

    /// <summary>
    /// Follows the same star rule as LoadTab, but the star objects sit under Txt_title.
    /// </summary>
    IEnumerator ShowFeatureImage()
    {
        WWW www = new WWW(data.featured.fimage);
        yield return www;

        Texture2D texture = www.texture;
        FeaturePanel.transform.Find("Image").GetComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

        FeaturePanel.transform.Find("Image").GetComponent<Image>().DOFade(1f, 0.8f);
        FeaturePanel.transform.Find("Txt_title").GetComponent<Text>().text = data.featured.name;

        float starCount = 0;
        float.TryParse(data.featured.stars, out starCount);
        if (starCount >= 1 && starCount <= 5)
        {
            for (int i = 1; i <= starCount; i++)
            {
                FeaturePanel.transform.Find("Txt_title").Find("Star_" + i).Find("front").gameObject.GetComponent<Image>().fillAmount = 1;

            }
        }

        float point = starCount - (int)starCount;
        int lastChild = (int)starCount + 1;

        if (lastChild >= 1 && lastChild <= 5)
        {
            FeaturePanel.transform.Find("Txt_title").Find("Star_" + lastChild).Find("front").gameObject.GetComponent<Image>().fillAmount = point;
        }

        FeaturePanel.transform.Find("Txt_description").GetComponent<Text>().text = data.featured.description;

        if ((Application.platform == RuntimePlatform.Android) || Application.platform == RuntimePlatform.WindowsEditor)
        {
            FeaturePanel.transform.Find("Button_Download").GetComponent<Button>().onClick.AddListener(() => Application.OpenURL(data.featured.andriodlink));
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            FeaturePanel.transform.Find("Button_Download").GetComponent<Button>().onClick.AddListener(() => Application.OpenURL(data.featured.ioslink));
        }

        // Whichever of this and the list finishes second sets IsDataLoaded.
        ISFeatureDataLoaded = true;
        if (IsListDataLoaded)
        {
            IsDataLoaded = true;
        }
    }

    /// <summary>
    /// Slides the front panel up with a bounce over 0.8 seconds, then fades the backdrop out over
    /// 0.5 seconds and disables it.
    /// </summary>
    public void HideCrossPromotionalPanel()
    {
        FrontPanel.transform.DOLocalMoveY(PanelUpPosY, 0.8f).SetEase(Ease.OutBounce).OnComplete(() =>
        {
            BackPanel.GetComponent<Image>().DOFade(0f, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                BackPanel.SetActive(false);
            });
        });
    }

    public void ShowCrossPromotionalPanel(float delay)
    {
        StartCoroutine(ShowCrossPromotion(delay));
    }

    /// <summary>
    /// The delay uses scaled time, so it stretches or stalls with Time.timeScale; the backdrop
    /// fades to 0.8 alpha before the front panel drops in.
    /// </summary>
    IEnumerator ShowCrossPromotion(float delay)
    {
        yield return new WaitForSeconds(delay);

        BackPanel.SetActive(true);
        BackPanel.GetComponent<Image>().DOFade(0.8f, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            FrontPanel.transform.DOLocalMoveY(PanelDownY, 0.8f).SetEase(Ease.OutBounce).OnComplete(() =>
            {
               
            });
        });
    }
}

/// <summary>
/// Shape of one feed entry as read by Json.NET; stars is text, parsed with float.TryParse when
/// shown.
/// </summary>
public class GameApi
{
    public string id { get; set; }
    public string name { get; set; }
    public string stars { get; set; }
    public string fimage { get; set; }
    public string limage { get; set; }
    public string ioslink { get; set; }
    public string andriodlink { get; set; }
    public string description { get; set; }
}

public class Data
{
    /// <summary>
    /// Initialized so that a feed missing these keys still yields an empty list and a blank entry
    /// instead of null.
    /// </summary>
    public GameApi featured = new GameApi();
    public List<GameApi> list = new List<GameApi>();
}
