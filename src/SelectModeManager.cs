/*
 * Sets up the mode selection page. Init puts three loaded sprites on the background and both
 * buttons, then preloads the view and UI controllers, each running its Init when preloaded. Once
 * loading is removed, it reports the page to ModuleManager and plays a voice line.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectModeManager : GamePageManager
{

    public static SelectModeManager Instance;
    public SelectModeViewController viewController;
    public SelectModeUIController uiController;

    [Header("预加载额外定义的变量")]
    public SpriteRenderer m_bg;
    public Image m_btn1;
    public Image m_btn2;

    void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
        this.LoadSceneImages();

        viewController.OnPreloaded += () =>
        {
            viewController.Init();
        };
        viewController.StartPreLoad();

        uiController.OnPreloaded += () =>
        {
            uiController.Init();
        };
        uiController.StartPreLoad();
    }
    protected override void OnLoadingRemoved()
    {
        ModuleManager.Instance.EnterModule(GameConfig.GASceneName(GameConfig.SceneName.SelectMode));
        GameAudio.Instance.PlayVO(26);
    }

    void LoadSceneImages()
    {
        // These three keys must already be in loadedSprite when Init runs, since they are read
        // here without a check.
        this.m_bg.sprite = GamePageManager.loadedSprite["SelectMode/bg_cunse.png"];
        this.m_btn1.sprite = GamePageManager.loadedSprite["SelectMode/btn_level.png"];
        this.m_btn2.sprite = GamePageManager.loadedSprite["SelectMode/btn_free_mode.png"];
    }
}
