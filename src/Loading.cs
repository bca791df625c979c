using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The loading screen: it covers everything, loads the scene after the delay and stays until the
/// new page is ready and removes it.
/// </summary>
public class Loading : MonoBehaviour
{
    static Loading s_current;

    public static void Create(string scene, float delay)
    {
        if (s_current == null)
        {
            s_current = Instantiate(Resources.Load<Loading>("Loading"));
            DontDestroyOnLoad(s_current.gameObject);
        }
        s_current.StartCoroutine(s_current.LoadScene(scene, delay));
    }

    /// <summary>
    /// Takes the loading screen away, if one is up, then runs the callback.
    /// </summary>
    public static void Remove(Action onRemoved)
    {
        if (s_current != null)
        {
            DestroyImmediate(s_current.gameObject);
            s_current = null;
        }
        if (onRemoved != null)
        {
            onRemoved();
        }
    }

    IEnumerator LoadScene(string scene, float delay)
    {
        yield return new WaitForSeconds(delay);
        SceneManager.LoadScene(scene);
    }
}
