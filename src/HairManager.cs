using UnityEngine;

/// <summary>
/// The hair salon's page. It preloads the character's starting hair, top, body and land background
/// in the current land's art, then runs the view's and the UI's Init.
/// </summary>
public class HairManager : GamePageManager
{
    public enum TestEffect
    {
        Anim,
        NonAnim
    }

    public static HairManager Instance;

    /// <summary>
    /// Set when the child comes back from the makeup salon, so the saved model is used. It holds
    /// for one entry.
    /// </summary>
    public static bool isMakeupEnter = false;

    public HairViewController viewController;
    public HairUIController uiController;
    public TestEffect m_testEffect = TestEffect.Anim;

    [HideInInspector] public string m_preloadPath_hair_left;
    [HideInInspector] public string m_preloadPath_hair_right;
    [HideInInspector] public string m_preloadPath_top;
    [HideInInspector] public string m_preloadPath_model;
    [HideInInspector] public string m_preloadPath_subjectBg;

    void Awake()
    {
        Instance = this;
        GameState state = GameState.Instance;
        string subjectStr = state.GetSubjectStr();
        string subjectChar = state.GetSubjectChar();
        int charater = state.GetCharaterIndex();
        m_preloadPath_hair_left = StringKit.CombineString("Hair/Hair/", subjectStr, "/white/left/", subjectChar,
            state.GetMatchInitIndex(GameState.MatchType.Hair_left_style).ToString(), "x_",
            state.GetMatchInitIndex(GameState.MatchType.Hair_left_type).ToString(), ".png");
        m_preloadPath_hair_right = StringKit.CombineString("Hair/Hair/", subjectStr, "/white/right/", subjectChar,
            state.GetMatchInitIndex(GameState.MatchType.Hair_right_style).ToString(), "y_",
            state.GetMatchInitIndex(GameState.MatchType.Hair_right_type).ToString(), ".png");
        m_preloadPath_top = StringKit.CombineString("Hair/Top/", charater.ToString(), ".png");
        m_preloadPath_model = StringKit.CombineString("Hair/Model/", charater.ToString(), ".png");
        m_preloadPath_subjectBg = StringKit.CombineString("Hair/SubjectBg/", subjectStr, ".png");
        AppendLoadSprite(m_preloadPath_hair_left);
        AppendLoadSprite(m_preloadPath_hair_right);
        AppendLoadSprite(m_preloadPath_top);
        AppendLoadSprite(m_preloadPath_model);
        AppendLoadSprite(m_preloadPath_subjectBg);
    }

    protected override void Init()
    {
        viewController.OnPreloaded += () => { viewController.Init(); };
        viewController.StartPreLoad();
        uiController.OnPreloaded += () => { uiController.Init(); };
        uiController.StartPreLoad();
        isMakeupEnter = false;
    }

    protected override void OnLoadingRemoved()
    {
        ModuleManager.Instance.EnterModule(GameConfig.GASceneName(GameConfig.SceneName.Hair));
        viewController.StartEnterAnim();
        uiController.m_toolBench.Show();
    }

    protected override void OnUnlockContents()
    {
        uiController.UnlockContents();
    }

    protected override void OnUnlockLevels()
    {
        uiController.UnlockLevels();
    }

    /// <summary>
    /// The hair goals are met: the Next button shows.
    /// </summary>
    public void MarkLevelDone()
    {
        uiController.m_menuList.ShowNextBtn(true);
    }
}
