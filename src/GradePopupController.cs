using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the finished design. In level mode it grades the child's look against the level's target,
/// draws and voices the stars, keeps the best score and records the level as done from one star up.
/// </summary>
public class GradePopupController : BasePopUp
{
    public Texture2D m_customTexture;
    public RawImage m_design;
    public GameObject[] m_stars;
    public float m_score;

    protected override void OnShow()
    {
        base.OnShow();
        if (GameState.Instance.GetMode() == GameState.Mode.Level)
        {
            Grade();
        }
    }

    void Start()
    {
        // The capture is handed over after Show returns.
        m_design.texture = m_customTexture;
    }

    /// <summary>
    /// The share of the level's asked kinds that the child's look matches, 0..1.
    /// </summary>
    public static float GetScore()
    {
        int asked = 0;
        int matched = 0;
        foreach (GameState.MatchType type in System.Enum.GetValues(typeof(GameState.MatchType)))
        {
            int target = GameState.Instance.GetTargetIndex(type);
            if (target == GameState.None)
            {
                continue;
            }
            asked++;
            if (GameState.Instance.GetMatchCustomIndex(type) == target)
            {
                matched++;
            }
        }
        return asked == 0 ? 0 : (float)matched / asked;
    }

    void Grade()
    {
        m_score = GetScore();
        int level = (int)GameState.Instance.GetLevel();
        string key = StringKit.CombineString("Level_score_", level.ToString());
        if (m_score > PlayerPrefs.GetFloat(key, 0))
        {
            PlayerPrefs.SetFloat(key, m_score);
        }

        // The thresholds SelectLevelUIController draws the stars with.
        int stars = m_score >= 0.8f ? 3 : m_score >= 0.75f ? 2 : m_score >= 0.5f ? 1 : 0;
        for (int i = 0; i < m_stars.Length; i++)
        {
            m_stars[i].SetActive(i < stars);
        }
        // VO 14..16 are the one-, two- and three-star voices, 17 the fail voice.
        GameAudio.Instance.PlayVO(stars == 0 ? 17 : 13 + stars);
        if (stars == 0)
        {
            return;
        }

        int subjectIndex = (level - 1) / 6 + 1;
        int slot = (level - 1) % 6 + 1;
        UnlockManager.SaveLevelDone(subjectIndex, slot);
        if (slot == 6 && UnlockManager.GetMapDone() < subjectIndex)
        {
            UnlockManager.SaveMapDone(subjectIndex);
            if (subjectIndex < 3)
            {
                BasePageManager.sharedData["UnlockedMap"] = subjectIndex + 1;
            }
        }
    }

    public void OnClickOk()
    {
        GameAudio.Instance.PlayCommonButton();
        Loading.Create("SelectLevel", 1f);
        Close();
    }
}
