/*
 * Keeps one reachable instance of a banner test component and, at Start, resets the object tagged
 * BannerTest to unit scale at its anchor origin; show and hide have empty bodies.
 */
using UnityEngine;

public class BannetTestController : MonoBehaviour
{

    public const string EVENT_BANNERTEST_SHOW = "event_banner_test_show";
    public const string EVENT_BANNERTEST_HIDE = "event_banner_test_hide";

    private static BannetTestController uniqueInstance;

    private BannetTestController()
    {
    }

    public static BannetTestController Instance
    {
        get
        {
            if (uniqueInstance == null)
            {
                // With no component in the scene, this creates an instance with new, so Start does
                // not run on it.
                uniqueInstance = new BannetTestController();
            }
            return uniqueInstance;
        }
    }

    void Awake()
    {
        // Awake replaces any instance made earlier through the Instance getter, so the scene
        // component wins once it wakes.
        uniqueInstance = this;
    }

    void Start()
    {
        var go = GameObject.FindGameObjectWithTag("BannerTest");
        if (go != null)
        {
            // The tagged object must carry a RectTransform, or the cast on the next line throws.
            go.transform.localScale = Vector3.one;
            ((RectTransform)go.transform).anchoredPosition = Vector3.zero;
        }
    }

    void Update()
    {
    }

    public void show(int position = 0)
    {
    }

    public void hide()
    {
    }
}
