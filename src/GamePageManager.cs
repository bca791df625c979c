using UnityEngine;

/// <summary>
/// The start of each scene: preloads the page's sprites, runs Init, takes the loading screen away
/// and then runs OnLoadingRemoved. A purchase that unlocks contents or levels reaches the open page
/// through the unlock hooks.
/// </summary>
public class GamePageManager : BasePageManager
{
    /// <summary>
    /// The page that started last, which a purchase notifies.
    /// </summary>
    public static GamePageManager currentPage;

    [Header("共用粒子")]
    public ParticleSystem togetherParticle;
    public ParticleSystem quanpingParticle;
    public ParticleSystem quanpingsmallParticle;
    public ParticleSystem levelfinishParticle;

    void Start()
    {
        currentPage = this;
        OnPreloaded += () =>
        {
            Init();
            Loading.Remove(OnLoadingRemoved);
        };
        StartPreLoad();
    }

    protected virtual void Init()
    {
    }

    protected virtual void OnLoadingRemoved()
    {
    }

    protected virtual void OnUnlockContents()
    {
    }

    protected virtual void OnUnlockLevels()
    {
    }

    public void Unlock(bool levels)
    {
        if (levels)
        {
            OnUnlockLevels();
        }
        else
        {
            OnUnlockContents();
        }
    }
}
