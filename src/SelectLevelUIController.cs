/*
 * Fills the six level buttons of the current subject. Stars come from saved scores, and items
 * beyond the unlocked range are greyed and made unclickable. A click turns the subject-relative
 * item number into a global level, stores its character, match indexes, level and targets in
 * GameState, and loads the Hair scene.
 */
using UnityEngine;

using UnityEngine.UI;

public class SelectLevelUIController : BaseView
{
    public Transform[] m_items;

    public void Init()
    {
        this.UpdateStars();
        this.ReloadState();
    }

    void UpdateStars()
    {

        for (int i = 0; i < 6; i++)
        {
            // Levels are numbered six per subject starting from 1, so subject index 2 with i = 0
            // reads the key Level_score_7; a missing key gives 0 and shows no star.
            int level = (GameState.Instance.GetSubjectIndex() - 1) * 6 + i + 1;
            string levelkey = StringKit.CombineString("Level_score_", level.ToString());
            float levelscore = PlayerPrefs.GetFloat(levelkey, 0.0f);

            Transform ts = m_items[i].FindChild("Star");
            Transform star1 = ts.FindChild("1");
            Transform star2 = ts.FindChild("2");
            Transform star3 = ts.FindChild("3");

            // The thresholds stack, so a score of 0.78 turns on stars 1 and 2, and 0.8 or more
            // turns on all three; stars are only switched on here, never off.
            if (levelscore >= 0.5f)
            {
                star1.gameObject.SetActive(true);
            }
            if (levelscore >= 0.75f)
            {
                star2.gameObject.SetActive(true);
            }
            if (levelscore >= 0.8f)
            {
                star3.gameObject.SetActive(true);
            }

        }

    }

    public void OnClickItem(int index)
    {
        GameAudio.Instance.PlayCommonButton();
        // index is 1-based. For example, subject index 3 with index 6 gives 18, which reads the
        // last entry charaters[17], and the entry is cast straight to the Charater enum.
        int realIndex = (GameState.Instance.GetSubjectIndex() - 1) * 6 + index;
        int[] charaters = new int[]
        {
            1,
            3,
            1,
            3,
            4,
            2,
            3,
            3,
            3,
            4,
            1,
            2,
            2,
            2,
            4,
            3,
            1,
            2
        };
        int charater = charaters[realIndex - 1];
        GameState.Instance.SetCharater((GameState.Charater)charater);
        GameState.Instance.SetMatchInitIndexs((GameState.Charater)charater);
        // This follows SetMatchInitIndexs, so it acts on the indexes just set for the new
        // character; SetTargetIndexs reads the level back, so it must come after SetLevel.
        GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();

        GameState.Instance.SetLevel((GameState.Level)realIndex);
        GameState.Instance.SetTargetIndexs(GameState.Instance.GetLevel());
        Loading.Create("Hair", 1f);
    }

    public void OnClickBackButton()
    {
        GameAudio.Instance.PlayCommonButton();
        Loading.Create("Map", 1f);
    }

    void ReloadState()
    {

        int level = 1;
        switch (GameState.Instance.GetSubject())
        {
            case GameState.Subject.Hard:
                level = UnlockManager.GetHardLevelDone();
                break;
            case GameState.Subject.Soft:
                level = UnlockManager.GetSoftLevelDone();
                break;
            case GameState.Subject.Cotton:
                level = UnlockManager.GetCottonLevelDone();
                break;
        }
        // A done count of 2 leaves items 0 to 2 open and freezes 3 to 5, so one more item than the
        // done count stays playable. A negative count is treated as 0, and a subject outside the
        // three cases keeps the default of 1.
        if (level < 0)
        {
            level = 0;
        }
        for (int i = level + 1; i < this.m_items.Length; i++)
        {
            this.FrozenItem(i);
        }
    }

    void FrozenItem(int index)
    {
        Transform ts = this.m_items[index].FindChild("Content");
        Color color = new Color32(190, 190, 190, 255);

        var imageB = ts.FindChild("Bg").GetComponent<Image>();
        imageB.color = color;

        var imageM = ts.FindChild("model").GetComponent<Image>();
        imageM.color = color;

        var imageC = ts.FindChild("cover").GetComponent<Image>();
        imageC.color = color;


        var item = m_items[index].GetComponent<Image>();
        // With raycastTarget off, the item's Image no longer receives pointer raycasts, so the
        // greyed item cannot be clicked.
        item.raycastTarget = false;

    }

}
