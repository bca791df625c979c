using UnityEngine;

/// <summary>
/// The screen-entry hook: reports the screen (the analytics stand-in is a log line) and starts its
/// background music.
/// </summary>
public class ModuleManager
{
    static ModuleManager s_instance;

    public static ModuleManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new ModuleManager();
            }
            return s_instance;
        }
    }

    public void EnterModule(string module, bool isBgmLoop = true)
    {
        Debug.Log("screen " + module);
        // The salons play their land's music; the other screens share the menu music.
        if (module == GameConfig.GASceneName(GameConfig.SceneName.Hair) || module == GameConfig.GASceneName(GameConfig.SceneName.Makeup))
        {
            GameAudio.Instance.PlayBackgroundMusicBySubject();
        }
        else
        {
            GameAudio.Instance.PlayMenuMusic(isBgmLoop);
        }
    }
}
