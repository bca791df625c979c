using UnityEngine;

/// <summary>
/// Holds the styled model and its background that the salons carry from one scene to the next.
/// </summary>
public class GameManager
{
    static GameManager s_instance;

    public GameObject savedModel;
    public GameObject savedSubjectBg;

    public static GameManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new GameManager();
            }
            return s_instance;
        }
    }
}
