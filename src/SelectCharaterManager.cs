/*
 * Character-select page: Init puts preloaded sprites on the background, four buttons and four item
 * frames, then starts the view and UI controller preloads, each running its Init when done. After
 * the loading screen is removed, it enters the select-character module with false as the loop
 * argument. Unlock-levels events go to the UI controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectCharaterManager : GamePageManager
{
	public static SelectCharaterManager Instance;

	#region VARIABLES

	public SelectCharaterViewController viewController;
	public SelectCharaterUIController uiController;

	#endregion


	#region PRELOAD SPRITE

	[Header("预加载额外定义的变量")]
	public SpriteRenderer m_bg;
	public Image m_btn1;
	public Image m_btn2;
	public Image m_btn3;
	public Image m_btn4;
	public Image m_itemCover1;
	public Image m_itemCover2;
	public Image m_itemCover3;
	public Image m_itemCover4;

	#endregion


	#region 重载
	void Awake()
	{
		Instance = this;
	}

	#region OVERRIDE METHOD

	protected override void Init()
	{
		LoadSceneImages();
		viewController.OnPreloaded += () => { viewController.Init(); };
		viewController.StartPreLoad();
		uiController.OnPreloaded += () => { uiController.Init();  };
		uiController.StartPreLoad();
	}

	protected override void OnLoadingRemoved()
	{
		ModuleManager.Instance.EnterModule(GameConfig.GASceneName(GameConfig.SceneName.SelectCharater), false);
	}
		
	protected override void OnUnlockContents ()
	{
	}

	protected override void OnUnlockLevels ()
	{
		uiController.UnlockLevels ();
	}

	#endregion


	void LoadSceneImages()
	{
		// The background comes from the SelectMode folder, and all four item frames share a single
		// frame sprite.
		m_bg.sprite = loadedSprite["SelectMode/bg_cunse.png"];
		m_btn1.sprite = loadedSprite ["SelectCharater/1.png"];
		m_btn2.sprite = loadedSprite ["SelectCharater/2.png"];
		m_btn3.sprite = loadedSprite ["SelectCharater/3.png"];
		m_btn4.sprite = loadedSprite ["SelectCharater/4.png"];
		m_itemCover1.sprite = loadedSprite ["SelectCharater/kuang.png"];
		m_itemCover2.sprite = loadedSprite ["SelectCharater/kuang.png"];
		m_itemCover3.sprite = loadedSprite ["SelectCharater/kuang.png"];
		m_itemCover4.sprite = loadedSprite ["SelectCharater/kuang.png"];
	}

	#endregion
}
