using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CrossPromotionTests : SceneTest, IDisposable
{
    private readonly string _folder = Directory.CreateTempSubdirectory().FullName;
    private readonly CrossPromotion _promo;
    private readonly GameObject _feature = new GameObject("FeaturePanel"), _list = new GameObject("List");
    private readonly GameObject _front = new GameObject("FrontPanel"), _back = new GameObject("BackPanel");

    public CrossPromotionTests()
    {
        CrossPromotion.Instance = null;
        Application.platform = RuntimePlatform.LinuxPlayer;
        // A blank 4 x 2 PNG: its signature and header.
        File.WriteAllBytes(Path.Combine(_folder, "art.png"), new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 4, 0, 0, 0, 2, 8, 6, 0, 0, 0 });
        string art = new Uri(Path.Combine(_folder, "art.png")).AbsoluteUri;
        File.WriteAllText(Path.Combine(_folder, "feed.json"),
            $"{{\"featured\": {{\"name\": \"Cheese Quest\", \"stars\": \"4\", \"fimage\": \"{art}\", \"description\": \"Find the cheese\", \"andriodlink\": \"store://cheese\"}}," +
            $" \"list\": [{{\"name\": \"Cat Nap\", \"stars\": \"3.5\", \"limage\": \"{art}\", \"andriodlink\": \"store://catnap\"}}, {{\"name\": \"Trap Dash\", \"stars\": \"1\", \"limage\": \"{art}\"}}]}}");

        var tab = new GameObject("Tab");
        Part<Image>(tab, "icon");
        Part<Text>(tab, "Title");
        Part<Button>(tab, "Button");
        Stars(tab);
        Part<Image>(_feature, "Image");
        Stars(Part<Text>(_feature, "Txt_title").gameObject);
        Part<Text>(_feature, "Txt_description");
        Part<Button>(_feature, "Button_Download");
        _back.AddComponent<Image>().color = new Color(1, 1, 1, 0);
        _back.SetActive(false);
        _front.transform.localPosition = new Vector3(0, 5, 0);

        _promo = Make<CrossPromotion>("CrossPromotion");
        Set("ApiUrl", new Uri(Path.Combine(_folder, "feed.json")).AbsoluteUri);
        Set("ListParent", _list);
        Set("tab", tab);
        Set("FeaturePanel", _feature);
        Set("FrontPanel", _front);
        Set("BackPanel", _back);
        Set("PanelUpPosY", 5f);
    }

    public void Dispose() => Directory.Delete(_folder, true);

    private void Set(string field, object value) =>
        typeof(CrossPromotion).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(_promo, value);

    private static T Part<T>(GameObject parent, string name) where T : Component, new() => Child(parent, name).AddComponent<T>();

    private static void Stars(GameObject parent)
    {
        for (int i = 1; i <= 5; i++) Part<Image>(Child(parent, "Star_" + i), "front").fillAmount = 0;
    }

    private static float[] Filled(Transform stars) =>
        Enumerable.Range(1, 5).Select(i => stars.Find("Star_" + i).Find("front").GetComponent<Image>().fillAmount).ToArray();

    private static string Click(Transform button)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        button.GetComponent<Button>().onClick.Invoke();
        Console.SetOut(console);
        return output.ToString().Trim();
    }

    [Fact]
    public void TheFeedFillsTheFeaturedPanelAndATabPerGame()
    {
        Run(0.1f);
        Assert.True(_promo.IsDataLoaded);
        var image = _feature.transform.Find("Image").GetComponent<Image>();
        Assert.Equal(4, image.sprite.rect.width);
        Assert.Equal(2, image.sprite.rect.height);
        Assert.Equal("Cheese Quest", _feature.transform.Find("Txt_title").GetComponent<Text>().text);
        Assert.Equal("Find the cheese", _feature.transform.Find("Txt_description").GetComponent<Text>().text);
        Assert.Equal(new[] { 1, 1, 1, 1, 0f }, Filled(_feature.transform.Find("Txt_title")));

        Assert.Equal(2, _list.transform.childCount);
        var tab = _list.transform.GetChild(0);
        Assert.Equal("Cat Nap", tab.Find("Title").GetComponent<Text>().text);
        Assert.Equal(4, tab.Find("icon").GetComponent<Image>().sprite.texture.width);
        Assert.Equal(new[] { 1, 1, 1, 0.5f, 0 }, Filled(tab));
        Assert.Equal("Trap Dash", _list.transform.GetChild(1).Find("Title").GetComponent<Text>().text);
        Assert.Equal(new[] { 1, 0, 0, 0, 0f }, Filled(_list.transform.GetChild(1)));
        Assert.Equal("", Click(tab.Find("Button")));
    }

    [Fact]
    public void OnAndroidTheButtonsOpenTheAndroidStoreLinks()
    {
        Application.platform = RuntimePlatform.Android;
        Run(0.1f);
        Application.platform = RuntimePlatform.LinuxPlayer;
        Assert.Equal("OpenURL: store://catnap", Click(_list.transform.GetChild(0).Find("Button")));
        Assert.Equal("OpenURL: store://cheese", Click(_feature.transform.Find("Button_Download")));
    }

    [Fact]
    public void AFeedThatCantBeReadLeavesIsDataLoadedFalse()
    {
        Set("ApiUrl", new Uri(Path.Combine(_folder, "missing.json")).AbsoluteUri);
        Run(0.1f);
        Assert.False(_promo.IsDataLoaded);
        Assert.Equal(0, _list.transform.childCount);
    }

    [Fact]
    public void ShowFadesInTheBackdropThenDropsThePanelAndHideUndoesIt()
    {
        _promo.ShowCrossPromotionalPanel(1);
        Run(0.9f);
        Assert.False(_back.activeSelf);
        Run(0.7f);
        Assert.True(_back.activeSelf);
        Assert.Equal(0.8f, _back.GetComponent<Image>().color.a, 3);
        Run(0.9f);
        Assert.Equal(0, _front.transform.localPosition.y, 3);

        _promo.HideCrossPromotionalPanel();
        Run(0.9f);
        Assert.Equal(5, _front.transform.localPosition.y, 3);
        Assert.True(_back.activeSelf);
        Run(0.6f);
        Assert.Equal(0, _back.GetComponent<Image>().color.a);
        Assert.False(_back.activeSelf);
    }
}
