using System;

/// <summary>
/// The game's state: mode, land (subject), character and level, and the look as three sets of
/// indices by MatchType: the character's starting look, the child's choices and the level's target.
/// </summary>
public class GameState
{
    public enum Mode { Free, Level }

    public enum Subject { Hard, Soft, Cotton }

    public enum Charater { Charater1 = 1, Charater2, Charater3, Charater4 }

    public enum Level
    {
        Level1 = 1, Level2, Level3, Level4, Level5, Level6,
        Level7, Level8, Level9, Level10, Level11, Level12,
        Level13, Level14, Level15, Level16, Level17, Level18
    }

    public enum MatchType
    {
        Hair_left_style, Hair_left_type, Hair_left_color, Hair_left_subject,
        Hair_right_style, Hair_right_type, Hair_right_color, Hair_right_subject,
        Hair_front_style, Hair_front_color, Hair_decoration,
        Makeup_eyebrow, Makeup_eye, Makeup_eyelash, Makeup_eyeshadow,
        Makeup_blusher, Makeup_facepaint, Makeup_lip, Makeup_lipcolorful
    }

    /// <summary>
    /// The colourful hair, stored where a palette index would be; no palette index has this value.
    /// </summary>
    public static int colorfulIndex = 100;

    /// <summary>
    /// Not chosen (no bangs, no decoration, no makeup of that kind).
    /// </summary>
    public const int None = -1;

    static readonly string[] s_subjectStrs = { "Hard", "Soft", "Cotton" };
    static readonly string[] s_subjectChars = { "H", "S", "C" };

    /// <summary>
    /// Each character's hair: style (1..6), type (1..3) and colour (1..35), the same on both sides.
    /// </summary>
    static readonly int[,] s_initHairs = { { 1, 1, 1 }, { 2, 2, 3 }, { 3, 1, 7 }, { 4, 3, 21 } };

    static readonly MatchType[] s_targetTypes =
    {
        MatchType.Hair_left_style, MatchType.Hair_left_type, MatchType.Hair_left_color,
        MatchType.Hair_right_style, MatchType.Hair_right_type, MatchType.Hair_right_color,
        MatchType.Hair_front_style, MatchType.Hair_decoration,
        MatchType.Makeup_eye, MatchType.Makeup_eyeshadow, MatchType.Makeup_blusher, MatchType.Makeup_lip
    };

    /// <summary>
    /// The look each level asks for, in the order of s_targetTypes, each within the items the
    /// salon's bars give (decorations 1..5).
    /// </summary>
    static readonly int[,] s_levelTargets =
    {
        { 2, 1, 1, 2, 1, 1, 1, 1, 1, 1, 1, 1 },
        { 3, 2, 3, 3, 2, 3, 2, 2, 2, 2, 1, 2 },
        { 1, 3, 5, 1, 3, 5, 3, 3, 3, 1, 2, 3 },
        { 4, 1, 7, 4, 1, 7, 1, 4, 4, 2, 2, 4 },
        { 5, 2, 9, 5, 2, 9, 2, 5, 5, 3, 3, 5 },
        { 6, 3, 11, 6, 3, 11, 3, 5, 6, 3, 3, 6 },
        { 1, 2, 2, 1, 2, 2, 1, 1, 1, 1, 1, 1 },
        { 2, 3, 4, 2, 3, 4, 2, 2, 2, 2, 2, 2 },
        { 3, 1, 6, 3, 1, 6, 3, 3, 3, 3, 3, 3 },
        { 4, 2, 8, 4, 2, 8, 1, 4, 4, 1, 1, 4 },
        { 5, 3, 10, 5, 3, 10, 2, 5, 5, 2, 2, 5 },
        { 6, 1, 12, 6, 1, 12, 3, 5, 6, 3, 3, 6 },
        { 1, 3, 13, 1, 3, 13, 1, 1, 1, 1, 1, 1 },
        { 2, 1, 15, 2, 1, 15, 2, 2, 2, 2, 2, 2 },
        { 3, 2, 17, 3, 2, 17, 3, 3, 3, 3, 3, 3 },
        { 4, 3, 19, 4, 3, 19, 1, 4, 4, 1, 1, 4 },
        { 5, 1, 21, 5, 1, 21, 2, 5, 5, 2, 2, 5 },
        { 6, 2, 23, 6, 2, 23, 3, 5, 6, 3, 3, 6 }
    };

    static GameState s_instance;

    Mode m_mode = Mode.Free;
    Subject m_subject = Subject.Hard;
    Charater m_charater = Charater.Charater1;
    Level m_level = Level.Level1;
    int[] m_initIndexs = new int[Enum.GetValues(typeof(MatchType)).Length];
    int[] m_customIndexs = new int[Enum.GetValues(typeof(MatchType)).Length];
    int[] m_targetIndexs = new int[Enum.GetValues(typeof(MatchType)).Length];

    public static GameState Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new GameState();
                s_instance.ClearTargetIndexs();
                s_instance.SetMatchInitIndexs(Charater.Charater1);
                s_instance.SetMatchCustomIndexsSameToInitIndexs();
            }
            return s_instance;
        }
    }

    public Mode GetMode() { return m_mode; }
    public void SetMode(Mode mode) { m_mode = mode; }

    public Subject GetSubject() { return m_subject; }

    /// <summary>
    /// The hair is drawn in the land's art, in the character's start and in the chosen look.
    /// </summary>
    public void SetSubject(Subject subject)
    {
        m_subject = subject;
        foreach (MatchType side in new[] { MatchType.Hair_left_subject, MatchType.Hair_right_subject })
        {
            m_initIndexs[(int)side] = GetSubjectIndex();
            m_customIndexs[(int)side] = GetSubjectIndex();
        }
    }

    public int GetSubjectIndex() { return (int)m_subject + 1; }
    public string GetSubjectStr() { return GetSubjectStrByIndex(GetSubjectIndex()); }
    public string GetSubjectChar() { return GetSubjectCharByIndex(GetSubjectIndex()); }
    public string GetSubjectStrByIndex(int index) { return s_subjectStrs[index - 1]; }
    public string GetSubjectCharByIndex(int index) { return s_subjectChars[index - 1]; }

    public void SetCharater(Charater charater) { m_charater = charater; }
    public int GetCharaterIndex() { return (int)m_charater; }

    public void SetLevel(Level level) { m_level = level; }
    public Level GetLevel() { return m_level; }

    /// <summary>
    /// The character's starting look, with the hair drawn in the current land's art and nothing
    /// else chosen but the brows and lashes that the makeup starts from.
    /// </summary>
    public void SetMatchInitIndexs(Charater charater)
    {
        int row = (int)charater - 1;
        for (int i = 0; i < m_initIndexs.Length; i++)
        {
            m_initIndexs[i] = None;
        }
        foreach (MatchType side in new[] { MatchType.Hair_left_style, MatchType.Hair_right_style })
        {
            m_initIndexs[(int)side] = s_initHairs[row, 0];
            m_initIndexs[(int)side + 1] = s_initHairs[row, 1];
            m_initIndexs[(int)side + 2] = s_initHairs[row, 2];
            m_initIndexs[(int)side + 3] = GetSubjectIndex();
        }
        m_initIndexs[(int)MatchType.Hair_front_color] = s_initHairs[row, 2];
        m_initIndexs[(int)MatchType.Makeup_eyebrow] = 1;
        m_initIndexs[(int)MatchType.Makeup_eyelash] = 1;
    }

    public int GetMatchInitIndex(MatchType type) { return m_initIndexs[(int)type]; }

    public void SetMatchCustomIndex(MatchType type, int index) { m_customIndexs[(int)type] = index; }
    public int GetMatchCustomIndex(MatchType type) { return m_customIndexs[(int)type]; }

    /// <summary>
    /// The child starts from the character's look.
    /// </summary>
    public void SetMatchCustomIndexsSameToInitIndexs()
    {
        Array.Copy(m_initIndexs, m_customIndexs, m_initIndexs.Length);
    }

    /// <summary>
    /// The level's target look; kinds the level doesn't ask for stay None.
    /// </summary>
    public void SetTargetIndexs(Level level)
    {
        ClearTargetIndexs();
        for (int i = 0; i < s_targetTypes.Length; i++)
        {
            m_targetIndexs[(int)s_targetTypes[i]] = s_levelTargets[(int)level - 1, i];
        }
    }

    void ClearTargetIndexs()
    {
        for (int i = 0; i < m_targetIndexs.Length; i++)
        {
            m_targetIndexs[i] = None;
        }
    }

    public int GetTargetIndex(MatchType type) { return m_targetIndexs[(int)type]; }
}
