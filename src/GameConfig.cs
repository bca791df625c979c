/*
 * Holds build-wide settings as static fields: test switches that default to off, store purchase
 * identifiers for two platforms, external link strings, and the mapping from SceneName to scene
 * asset names. The static constructor fills that mapping once, before any static member is first
 * used, and GASceneName reads it. A lazily created Instance carries the one per-object setting,
 * m_type, which defaults to Release.
 */
using UnityEngine;

public class GameConfig
{	
    public GameConfigType m_type = GameConfigType.Release;

    public enum MoreGameTest
    {
        None = 0,
        RectColor
    }
    
    public static MoreGameTest moregameTest = MoreGameTest.None;

    public enum TestEntryTest
    {
        None = 0,
        TestEntryButton
    }
    
    public static TestEntryTest testEntryTest = TestEntryTest.None;

    public enum SceneStepTest
    {
        None = 0,
        Step,
        TestEntry
    }
    
    public static SceneStepTest sceneStepTest = SceneStepTest.None;
    
    
    /// <summary>
    /// The ios set and the gp set list the same four purchases (full version, all content, all
    /// levels, no ads), one set per store.
    /// </summary>
    public static  string ios_full_version = "com.melrora.candyhairfashionshow.full";
    public static  string ios_all_content = "com.melrora.candyhairfashionshow.decorations";
    public static  string ios_all_level = "com.melrora.candyhairfashionshow.levels";
    public static  string ios_no_ads = "com.melrora.candyhairfashionshow.noads";
    
    public static  string gp_full_version = "com.melrora.android_candyhairfashionshow.full";
    public static  string gp_all_content = "com.melrora.android_candyhairfashionshow.decorations";
    public static  string gp_all_level = "com.melrora.android_candyhairfashionshow.levels";
    public static  string gp_no_ads = "com.melrora.android_candyhairfashionshow.noads";
    
    static GameConfig()
    {
        // Static field initializers run before this body even though they are declared below it.
        // That covers m_moldName and the null assignment to m_sceneNames, so the names use the
        // initialized prefix and the dictionary built here is not overwritten afterwards.
        m_sceneNames = new System.Collections.Generic.Dictionary<SceneName, string>();
        // Launch maps to "torvilor_studio". Every name is m_moldName plus a suffix, so changing
        // m_moldName renames them all.
        m_sceneNames.Add(SceneName.Launch, m_moldName + "_studio");
        m_sceneNames.Add(SceneName.Home, m_moldName + "_home");
        m_sceneNames.Add(SceneName.Story, m_moldName + "_noncore_story");
        m_sceneNames.Add(SceneName.SelectMode, m_moldName + "_noncore_selectmode");
        m_sceneNames.Add(SceneName.Map, m_moldName + "_noncore_map");
        m_sceneNames.Add(SceneName.SelectCharater, m_moldName + "_noncore_selectcharater");
        m_sceneNames.Add(SceneName.SelectLevel, m_moldName + "_noncore_selectlevel");
        m_sceneNames.Add(SceneName.Hair, m_moldName + "_core_hair");
        m_sceneNames.Add(SceneName.Makeup, m_moldName + "_core_makeup");
        m_sceneNames.Add(SceneName.Dressup, m_moldName + "_core_dressup");   
    }

    public static string GASceneName(SceneName sn)
    {
        // Each of the ten SceneName values is added in the static constructor, so any defined
        // value resolves. An integer cast to an undefined value throws KeyNotFoundException.
        return m_sceneNames[sn];
    }

    public enum Test
    {
        None = 0,
	    UnlockAll
    }
    
    public static Test test = Test.None;
    private static string m_moldName = "torvilor";
    private static System.Collections.Generic.Dictionary<SceneName, string> m_sceneNames = null;
    
    /// <summary>
    /// The numeric values are explicit, so they stay fixed whatever order members are listed or
    /// added in.
    /// </summary>
    public enum SceneName
    {
        Launch = 0,
        Home = 1,
        
        Story = 2,
        
        Map = 3,
        Hair = 4,
        Makeup = 5,
        Dressup = 6,

        SelectMode = 7,
        SelectCharater = 8,
        SelectLevel =9
    }
    
    public enum GameConfigType
    {
        Release = 1,
        Debug = 2
    }

    public static string FBLink = "https://www.facebook.com/examplestudio";

    public static string PrivacyLink = "http://www.studio.example/privacy-policy/";

    private static GameConfig m_instance;
    
    public static GameConfig Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GameConfig();
            }
            
            return m_instance;
        }
    }
}
