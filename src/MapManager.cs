/*
 * Drives the map scene page. Init puts preloaded sprites on the scene's renderers, starts the view
 * controller's own preload and sets up the UI controller. When the loading screen is removed, it
 * enters the map module and starts the view's intro coroutine. Unlock-levels events are passed on
 * to the view. Two static flags record how the scene was entered and are cleared by the code that
 * reads them.
 */
using UnityEngine;


public class MapManager : GamePageManager
{
	/// <summary>
	/// Set in Awake; map components such as MapViewController reach the manager through it.
	/// </summary>
	public static MapManager Instance = null;

	[Header("STEP")]
	public TestStep m_testStep;

	#region VARIABLES

	[Header("CONTROLLER")]
	public MapViewController viewController;
	public MapUIController uiController;

	#endregion

	#region PRELOAD SPRITE

	[Header("预加载额外定义的变量")]
	public SpriteRenderer m_bg_f1;
	public SpriteRenderer m_bg_f2;
	public SpriteRenderer m_bg_f3;
	public SpriteRenderer m_bg_m1;
	public SpriteRenderer m_bg_m2;
	public SpriteRenderer m_bg_m3;
	public SpriteRenderer m_item_building1;
	public SpriteRenderer m_item_building2;
	public SpriteRenderer m_item_building3;
	public SpriteRenderer m_yun1;
	public SpriteRenderer m_yun2;
	public SpriteRenderer m_yun3;
	public SpriteRenderer m_yun4;
	public SpriteRenderer m_yun5;
	public SpriteRenderer m_lollipop_1;
	public SpriteRenderer m_lollipop_2;
	public SpriteRenderer m_lollipop_3;
	public SpriteRenderer m_lollipop_4;

	#endregion


	/// <summary>
	/// MapViewController.StartAnim reads this flag to start the ground at the right and scroll it
	/// left, then clears it.
	/// </summary>
	public static bool isHomeEnter = false;
	/// <summary>
	/// When true, the map music starts without looping; OnLoadingRemoved resets it after reading
	/// it.
	/// </summary>
	public static bool isModeOrCharaterEnter = false;

	#region 重载
	void Awake()
	{
		Instance = this;
	}

	#region OVERRIDE METHOD

	protected override void Init()
	{
		// Only the test-step reset depends on this check; the sprite loading and controller setup
		// below run on every Init.
		if (GameConfig.sceneStepTest == GameConfig.SceneStepTest.None)
			m_testStep = TestStep.None;

			LoadSceneImages();

			// The handler is attached before StartPreLoad, so viewController.Init runs after the
			// view's preload finishes.
			viewController.OnPreloaded += () => { viewController.Init(); };
			viewController.StartPreLoad();
			uiController.Init();
	}

	protected override void OnLoadingRemoved()
	{
		bool isBgmLoop = true;

		if (isModeOrCharaterEnter)
			isBgmLoop = false;
			                     
		ModuleManager.Instance.EnterModule(GameConfig.GASceneName(GameConfig.SceneName.Map), isBgmLoop);

		viewController.StartCoroutine(viewController.StartAnim());
		isModeOrCharaterEnter = false;
	}
		
	protected override void OnUnlockContents(){}

	protected override void OnUnlockLevels ()
	{
		viewController.UnlockLevels();
	}

	#endregion


	/// <summary>
	/// Each key must already be in loadedSprite from the page preload, and each renderer field must
	/// be assigned in the scene.
	/// </summary>
	void LoadSceneImages()
	{
		m_bg_f1.sprite = loadedSprite ["Map/bg_f_1.png"]; 
		m_bg_f2.sprite = loadedSprite ["Map/bg_f_2.png"]; 
		m_bg_f3.sprite = loadedSprite ["Map/bg_f_3.png"]; 
		m_bg_m1.sprite = loadedSprite ["Map/bg_m_1.png"]; 
		m_bg_m2.sprite = loadedSprite ["Map/bg_m_2.png"]; 
		m_bg_m3.sprite = loadedSprite ["Map/bg_m_3.png"]; 
		m_item_building1.sprite = loadedSprite ["Map/item_building1.png"]; 
		m_item_building2.sprite = loadedSprite ["Map/item_building2.png"]; 
		m_item_building3.sprite = loadedSprite ["Map/item_building3.png"]; 
		m_yun1.sprite = loadedSprite["Map/yun1.png"];
		m_yun2.sprite = loadedSprite["Map/yun2.png"];
		m_yun3.sprite = loadedSprite["Map/yun3.png"];
		m_yun4.sprite = loadedSprite["Map/yun4.png"];
		m_yun5.sprite = loadedSprite["Map/yun5.png"];
		m_lollipop_1.sprite = loadedSprite["Map/lollipop_1.png"];
		m_lollipop_2.sprite = loadedSprite["Map/lollipop_2.png"];
		m_lollipop_3.sprite = loadedSprite["Map/lollipop_3.png"];
		m_lollipop_4.sprite = loadedSprite["Map/lollipop_4.png"];
	}

	public enum TestStep
	{
		None = 0,
		LevelUnlockAll,
		LevelEnterDone
	}
		
	#endregion

}
