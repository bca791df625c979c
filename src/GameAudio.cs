/*
 * Maps game events to audio resource paths and forwards them to AudioManager, reached through a
 * lazily created single instance. Most Play methods pass a fixed path with no delay, and several
 * button variants share the common button sound. PlayRandomSound throttles itself with a counter
 * so that only some calls make a sound, and it avoids repeating the previous clip. Voice-over
 * lines are looked up by a 1-based index into m_voPaths, and background music is chosen by the
 * current GameState subject.
 */
using System;
using UnityEngine;


public class GameAudio
{    
    //unique instance
    private static GameAudio uniqueInstance;

    /// <summary>
    /// This is the pool PlayRandomSound draws from. It is protected, so a subclass can replace it.
    /// </summary>
    protected string[] sounds_random = new string[]
    {     
         "VO/random/29-love it", 
         "VO/random/30-cute", 
         "VO/random/31-wow", 
         "VO/random/32-amazing", 
         "VO/random/33-sweet",
         "VO/random/giggle1", 
         "VO/random/giggle2", 
         "VO/random/giggle3", 
         "VO/random/giggle4"
    };
    /// <summary>
    /// Index of the clip PlayRandomSound played last. The value -1 matches no index, so the first
    /// pick accepts any clip.
    /// </summary>
    private int m_soundIndex = -1;
    /// <summary>
    /// This sets how often PlayRandomSound makes a sound: one call in randCount.
    /// </summary>
    protected int randCount = 3;
    /// <summary>
    /// It starts equal to randCount, so the very first PlayRandomSound call wraps to 0 and plays.
    /// </summary>
    private int m_randCount = 3;

    protected string[] m_subjectBgMusices = new string[]
    {
        "BGM/3-Candy, Sweets and Butterflies - Full version",
        "BGM/4-Cotton Candy",
        "BGM/5-Happy Jingle"
    };
    
    /// <summary>
    /// The trailing numbers are zero-based positions, but PlayVO takes 1-based indices: PlayVO(1)
    /// plays position 0, and PlayVO(38) plays position 37.
    /// </summary>
    private string[] m_voPaths = new string[] 
    {
         "VO/12-Copy this look"           //0
        ,"VO/13-Which hairstyle would you like"           //1 
        ,"VO/14-Straighten my hair"           //2 
        ,"VO/15-Curl my hair"           //3 
        ,"VO/16-Bangs or braids"           //4 
        ,"VO/17-Maybe add some colors"           //5 
        ,"VO/18-Cute decorations"           //6 
        ,"VO/19-Shape my eyebrows"           //7 
        ,"VO/20-I love candy eye makeup"           //8 
        ,"VO/21-Colorful candy blush"           //9 
        ,"VO/22-Have fun with the facepaint"           //10 
        ,"VO/23-These candy lipsticks look delicious"           //11 
        ,"VO/24-Which outfit matches my new look"           //12 
        ,"VO/25-one star"           //13 
        ,"VO/26-two stars"           //14 
        ,"VO/27-three stars"           //15 
        ,"VO/28-fail"           //16 
        ,"VO/characters/04-Emma"           //17 
        ,"VO/characters/05-Rica"           //18 
        ,"VO/characters/06-Jossie"           //19 
        ,"VO/characters/07-Becca"           //20 
        ,"VO/map/08-Pick your favorite"           //21 
        ,"VO/map/09-Hard Candy"           //22 
        ,"VO/map/10-Soft Candy"           //23 
        ,"VO/map/11-Cotton Candy"           //24 
        ,"VO/mode selection/01-Welcome to Candy Makeup Salon"           //25 
        ,"VO/mode selection/02-Level Mode"           //26 
        ,"VO/mode selection/03_Free Mode"           //27 
        ,"VO/random/29-love it"           //28
        ,"VO/random/30-cute"           //29
        ,"VO/random/31-wow"           //30
        ,"VO/random/32-amazing"           //31 
        ,"VO/random/33-sweet"           //32 
        ,"VO/random/giggle1"           //33 
        ,"VO/random/giggle2"           //34 
        ,"VO/random/giggle3"           //35 
        ,"VO/random/giggle4"           //36 
        ,"VO/00-Title"          //37
    };

    private GameAudio()
    {
    }
	
	public static GameAudio Instance {
        get {
            if (uniqueInstance == null)
            {
                uniqueInstance = new GameAudio();
            }
            return uniqueInstance;
        }
    }
	
	public void PlaySound(string path, float volume = 1.0f, float delay = 0.0f)
    {
        // This is the shared path for all one-shot effects; volume and delay go straight to
        // AudioManager.
        AudioManager.Instance.PlaySoundEffect(path, volume, delay);
    }

    public void PlaySlideIn(float delay = 0)
    {
        PlaySound("Sound/swish3", 1.0f, delay);
    }
    
    public void PlayCommonButton()
    {   
      PlaySound("Sound/button_common", delay:0f);
    }

    public void PlayTouchButton()
    {   
      // The touch, close and toggle buttons all resolve to the same common button sound.
      PlayCommonButton();
    }
    
    public void PlayCloseButton()
    {   
      PlayCommonButton();
    }

    public void PlayToggleButton()
    {   
      PlayCommonButton();
    }

    public void PlayMenuItemButton()
    {   
      PlaySound("Sound/button_item", delay:0f);
    }

    public void PlayCameraButton()
    {   
      PlaySound("Sound/camera", delay:0f);
    }

    public void PlayNextButton()
    {   
      PlaySound("Sound/button_next", delay:0f);
    }

    public void PlayToolPickup()
    {   
      PlaySound("Sound/tool_pickup", delay:0f);
    }

    public void PlayToolDrop()
    {   
      PlaySound("Sound/tool_drop", delay:0f);
    }

    public void PlayToolComplete()
    {   
      PlaySound("Sound/tool_complete", delay:0f);
    }

    public void PlaySidebar()
    {   
      PlaySound("Sound/sidebar", delay:0f);
    }

    public void PlayBenchChangePage()
    {   
      PlaySound("Sound/swish3", delay:0f);
    }

    public void PlayPopupOpen()
    {
        PlaySound("Sound/popup_open", delay:0f);
    }

    public void PlayPopupClose()
    {
        PlaySound("Sound/popup_close", delay:0f);
    }

    public void PlayMinigameClickRight()
    {
      PlaySound("Sound/bounce10", delay:0f);
    }

    public void PlayMinigameClickError()
    {
      PlaySound("Sound/wrongitem", delay:0f);
    }

    public void ResetSoundRandCount()
    {
    }

    public void PlayRandomSound()
    {
        if(sounds_random == null)
        {
            return;
        }

        // Worked example with randCount 3: the first call raises 3 to 4, which wraps to 0 and
        // plays. The next two calls reach 1 and 2 and stay silent. The fourth call wraps again and
        // plays.
        m_randCount ++;
        if(m_randCount >= randCount)
        {
            m_randCount = 0;
        }

        if(m_randCount == 0)
        {
            while(true)
            {
                // Random.Range with int bounds excludes the upper bound, so the pick lies in 0 to
                // length−1. The loop redraws until the pick differs from the last clip played, so
                // no clip plays twice in a row.
                int randomIndex = UnityEngine.Random.Range(0, sounds_random.Length);
                if(m_soundIndex != randomIndex)
                {
                    m_soundIndex = randomIndex;
                    break;
                }
            }
            PlaySound(sounds_random[m_soundIndex], delay:0f);
        }
    }

    public void PlayRandomSoundImmediately()
    {
    }

    public void PlayRandomSoundOnce(string[] aSounds)
    {
        // Unlike PlayRandomSound, this plays on every call, with no counter and no repeat check.
        // An empty array plays nothing.
        if(aSounds.Length <= 0)
        {
            return;
        }

        int randomIndex = UnityEngine.Random.Range(0, aSounds.Length);
        PlaySound(aSounds[randomIndex]);
    }

    public void PlayBackgroundMusicBySubject()
    {
        string bgMusicPath = string.Empty;
        // Hard uses the third track, Soft the first and Cotton the second. Any other subject
        // leaves the path empty, and that empty path is still passed to PlayBgMusic.
        switch( GameState.Instance.GetSubject() )
        {
            case GameState.Subject.Hard:
                bgMusicPath = m_subjectBgMusices[2];
                break;
            case GameState.Subject.Soft:
                bgMusicPath = m_subjectBgMusices[0];
                break;
            case GameState.Subject.Cotton:
                bgMusicPath = m_subjectBgMusices[1];
                break;
        }

        // Subject music always loops.
        AudioManager.Instance.PlayBgMusic(bgMusicPath, true);
    }

    public void PlayMenuMusic(bool loop)
    {
        // This uses the same track as the Soft subject.
        AudioManager.Instance.PlayBgMusic(m_subjectBgMusices[0], loop);
    }

    public void PlayVO(int index)
    {
        // This calls the three-argument overload explicitly with its default volume and delay.
        PlayVO(index, 1.0f, 0.0f);
    }

    public void PlayVO(int index, float volume = 1.0f, float delay = 0.0f)
    {
        //index [1, n]
        if(index <= 0 || index > m_voPaths.Length)
        {
            Debug.Log("####  No VO found ####");
            return;
        }

        AudioManager.Instance.PlaySoundEffect(m_voPaths[index-1], volume, delay);
    }
}
