using UnityEngine;

/// <summary>
/// The makeup salon's page: runs the view's and the UI's Init after the preload.
/// </summary>
public class MakeupManager : GamePageManager
{
    public static MakeupManager Instance;

    public MakeupViewController viewController;
    public MakeupUIController uiController;

    void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
        viewController.OnPreloaded += () => { viewController.Init(); };
        viewController.StartPreLoad();
        uiController.OnPreloaded += () => { uiController.Init(); };
        uiController.StartPreLoad();
    }

    protected override void OnLoadingRemoved()
    {
        ModuleManager.Instance.EnterModule(GameConfig.GASceneName(GameConfig.SceneName.Makeup));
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
    /// The makeup goals are met: in level mode the finish button shows.
    /// </summary>
    public void MarkLevelDone()
    {
        if (GameState.Instance.GetMode() == GameState.Mode.Level)
        {
            uiController.m_menuList.ShowFinishBtn(true);
        }
    }
}
