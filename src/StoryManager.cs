/*
 * Sets up the story page. Init puts four loaded sprites on the two backgrounds and two other
 * renderers, then preloads the view and UI controllers, each running its Init when preloaded. Once
 * loading is removed, it reports the page and starts the story animation.
 */
using UnityEngine;
using UnityEngine.UI;


public class StoryManager : GamePageManager
{

    public static StoryManager Instance;
    public StoryViewController viewController;
    public StoryUIController uiController;

    [Header("预加载额外定义的变量")]
    public SpriteRenderer m_bg;
    public SpriteRenderer m_bg2;
    public SpriteRenderer m_t;
    public SpriteRenderer m_t2;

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
        // StartGame is called here rather than in Init, so the timed story begins only after the
        // loading screen is gone.
        ModuleManager.Instance.EnterModule(GameConfig.GASceneName(GameConfig.SceneName.Story));

        // 开始动画控制
        this.viewController.StartGame();
    }

    void LoadSceneImages()
    {
        this.m_bg.sprite = GamePageManager.loadedSprite["Story/story1.png"];
        this.m_bg2.sprite = GamePageManager.loadedSprite["Story/story2.png"];
        this.m_t.sprite = GamePageManager.loadedSprite["Story/t1.png"];
        this.m_t2.sprite = GamePageManager.loadedSprite["Story/t2.png"];

    }
}
