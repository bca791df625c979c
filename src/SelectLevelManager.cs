/*
 * Sets up the level selection page. Awake queues six subject-specific sprites for loading; Init
 * puts those sprites into m_images and starts preloading the view and UI controllers. Each
 * controller's handler is attached before StartPreLoad, so it runs that controller's Init when its
 * preload completes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectLevelManager : GamePageManager
{

    public static SelectLevelManager Instance;
    public SelectLevelViewController viewController;
    public SelectLevelUIController uiController;

    public UnityEngine.UI.Image[] m_images;

    void Awake()
    {
        Instance = this;
        LoadResources();
    }

    void LoadResources()
    {
        string subjectStr = GameState.Instance.GetSubjectStr();
        for (int i = 0; i < 6; i++)
        {
            // For subject string S and i = 0 the key is SelectLevel/S/1.png. Init rebuilds the
            // same six keys, so the subject must not change between Awake and Init, or the lookups
            // will not match.
            string filename = StringKit.CombineString("SelectLevel/", subjectStr, "/", (i + 1).ToString(), ".png");
            this.AppendLoadSprite(filename);
        }
    }



    protected override void Init()
    {

        string subjectStr = GameState.Instance.GetSubjectStr();
        for (int i = 0; i < 6; i++)
        {
            string filename = StringKit.CombineString("SelectLevel/", subjectStr, "/", (i + 1).ToString(), ".png");
            m_images[i].sprite = GamePageManager.loadedSprite[filename];
        }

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
        ModuleManager.Instance.EnterModule(GameConfig.GASceneName(GameConfig.SceneName.SelectLevel));
        GameAudio.Instance.PlayVO(1);
    }
}
