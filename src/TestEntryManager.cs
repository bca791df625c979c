/*
 * Lets a test screen jump straight into the Hair scene with GameState prepared. OnClick picks a
 * case by the clicked object's name. The C cases set free mode with one of four characters, Level1
 * and one of three subjects. The Lv cases set level mode and a subject, then fill character, match
 * indexes, level and targets through OnLvClickItem. Every click, matched or not, ends by loading
 * Hair with no delay.
 */
using UnityEngine;


public class TestEntryManager : GamePageManager
{
    /// <summary>
    /// Init is empty, so unlike the other page managers this one assigns no sprites and starts no
    /// controller preload.
    /// </summary>
    protected override void Init()
    {

    }

    /// <summary>
    /// Empty, so entering this page sends nothing to ModuleManager and plays no voice line.
    /// </summary>
    protected override void OnLoadingRemoved()
    {
    }

    /// <summary>
    /// Set in Awake, so it points at whichever copy woke last.
    /// </summary>
    public static TestEntryManager Instance;
    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Takes a global level number from 1 to 18 and, unlike the level selection screen, adds no
    /// subject offset, so the caller must set mode and subject first. A number outside 1 to 18
    /// makes the table read throw an IndexOutOfRangeException.
    /// </summary>
    public void OnLvClickItem(int index)
    {
        ////// 准备game state数据 
        int realIndex = index;
        // The same eighteen-entry table as the level selection screen, read at level minus one:
        // level 8 reads charaters[7], and that int is cast straight to the Charater enum.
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
        // Comes after SetMatchInitIndexs, so it acts on the indexes just set for this character.
        GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();

        GameState.Instance.SetLevel((GameState.Level)realIndex);
        // GetLevel reads back the level stored two lines above, so SetLevel must run before this
        // call.
        GameState.Instance.SetTargetIndexs(GameState.Instance.GetLevel());
    }

    public void OnClick(GameObject obj)
    {
        // Cases match the exact GameObject name, so a renamed button matches no case and falls
        // through to the Hair load with GameState unchanged.
        switch (obj.name)
        {
            // In these twelve names the digit picks the character and the letter picks the
            // subject: H gives Hard, S gives Soft and C gives Cotton, all in free mode.
            case "C1H":
                GameState.Instance.SetMode(GameState.Mode.Free);
                GameState.Instance.SetCharater(GameState.Charater.Charater1);
                GameState.Instance.SetMatchInitIndexs(GameState.Charater.Charater1);
                GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();

                // Every free case starts at Level1 whatever the subject, and none of them calls
                // SetTargetIndexs, unlike the Lv cases.
                GameState.Instance.SetLevel(GameState.Level.Level1);
                GameState.Instance.SetSubject(GameState.Subject.Hard);
                break;

            case "C2H":
                GameState.Instance.SetMode(GameState.Mode.Free);
                GameState.Instance.SetCharater(GameState.Charater.Charater2);
                GameState.Instance.SetMatchInitIndexs(GameState.Charater.Charater2);
                GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();

                GameState.Instance.SetLevel(GameState.Level.Level1);
                GameState.Instance.SetSubject(GameState.Subject.Hard);
                break;

            case "C3H":
                GameState.Instance.SetMode(GameState.Mode.Free);
                GameState.Instance.SetCharater(GameState.Charater.Charater3);
                GameState.Instance.SetMatchInitIndexs(GameState.Charater.Charater3);
                GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();

                GameState.Instance.SetLevel(GameState.Level.Level1);
                GameState.Instance.SetSubject(GameState.Subject.Hard);
                break;
            case "C4H":
                GameState.Instance.SetMode(GameState.Mode.Free);
                GameState.Instance.SetCharater(GameState.Charater.Charater4);
                GameState.Instance.SetMatchInitIndexs(GameState.Charater.Charater4);
                GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();

                GameState.Instance.SetLevel(GameState.Level.Level1);
                GameState.Instance.SetSubject(GameState.Subject.Hard);
                break;
            // The S cases repeat the four characters with the Soft subject.
            case "C1S":
                GameState.Instance.SetMode(GameState.Mode.Free);
                GameState.Instance.SetCharater(GameState.Charater.Charater1);
                GameState.Instance.SetMatchInitIndexs(GameState.Charater.Charater1);
                GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();

                GameState.Instance.SetLevel(GameState.Level.Level1);
                GameState.Instance.SetSubject(GameState.Subject.Soft);
                break;

            case "C2S":
                GameState.Instance.SetMode(GameState.Mode.Free);
                GameState.Instance.SetCharater(GameState.Charater.Charater2);
                GameState.Instance.SetMatchInitIndexs(GameState.Charater.Charater2);
                GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();

                GameState.Instance.SetLevel(GameState.Level.Level1);
                GameState.Instance.SetSubject(GameState.Subject.Soft);
                break;

            case "C3S":
                GameState.Instance.SetMode(GameState.Mode.Free);
                GameState.Instance.SetCharater(GameState.Charater.Charater3);
                GameState.Instance.SetMatchInitIndexs(GameState.Charater.Charater3);
                GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();

                GameState.Instance.SetLevel(GameState.Level.Level1);
                GameState.Instance.SetSubject(GameState.Subject.Soft);
                break;
            case "C4S":
                GameState.Instance.SetMode(GameState.Mode.Free);
                GameState.Instance.SetCharater(GameState.Charater.Charater4);
                GameState.Instance.SetMatchInitIndexs(GameState.Charater.Charater4);
                GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();

                GameState.Instance.SetLevel(GameState.Level.Level1);
                GameState.Instance.SetSubject(GameState.Subject.Soft);
                break;
            // The C cases repeat the four characters with the Cotton subject.
            case "C1C":
                GameState.Instance.SetMode(GameState.Mode.Free);
                GameState.Instance.SetCharater(GameState.Charater.Charater1);
                GameState.Instance.SetMatchInitIndexs(GameState.Charater.Charater1);
                GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();

                GameState.Instance.SetLevel(GameState.Level.Level1);
                GameState.Instance.SetSubject(GameState.Subject.Cotton);
                break;

            case "C2C":
                GameState.Instance.SetMode(GameState.Mode.Free);
                GameState.Instance.SetCharater(GameState.Charater.Charater2);
                GameState.Instance.SetMatchInitIndexs(GameState.Charater.Charater2);
                GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();

                GameState.Instance.SetLevel(GameState.Level.Level1);
                GameState.Instance.SetSubject(GameState.Subject.Cotton);
                break;

            case "C3C":
                GameState.Instance.SetMode(GameState.Mode.Free);
                GameState.Instance.SetCharater(GameState.Charater.Charater3);
                GameState.Instance.SetMatchInitIndexs(GameState.Charater.Charater3);
                GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();

                GameState.Instance.SetLevel(GameState.Level.Level1);
                GameState.Instance.SetSubject(GameState.Subject.Cotton);
                break;
            case "C4C":
                GameState.Instance.SetMode(GameState.Mode.Free);
                GameState.Instance.SetCharater(GameState.Charater.Charater4);
                GameState.Instance.SetMatchInitIndexs(GameState.Charater.Charater4);
                GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();

                GameState.Instance.SetLevel(GameState.Level.Level1);
                GameState.Instance.SetSubject(GameState.Subject.Cotton);
                break;

            ////////     第一组  Sh    ///////////
            case "Lv1":
                // Lv1 to Lv6 use Hard, Lv7 to Lv12 Soft and Lv13 to Lv18 Cotton, six levels per
                // subject. The number passes straight through as the global level, and the subject
                // is set before OnLvClickItem fills the rest.
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Hard);
                // For example, Lv3 stores mode Level, subject Hard and level 3, with the character
                // taken from charaters[2].
                this.OnLvClickItem(1);
                break;
            case "Lv2":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Hard);
                this.OnLvClickItem(2);
                break;
            case "Lv3":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Hard);
                this.OnLvClickItem(3);
                break;
            case "Lv4":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Hard);
                this.OnLvClickItem(4);
                break;
            case "Lv5":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Hard);
                this.OnLvClickItem(5);
                break;
            case "Lv6":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Hard);
                this.OnLvClickItem(6);
                break;
            ////////     第二组  ss    ///////////
            case "Lv7":
                // Soft levels continue the global numbering, so Lv7 is the first Soft level and
                // reads charaters[6].
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Soft);
                this.OnLvClickItem(7);
                break;
            case "Lv8":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Soft);
                this.OnLvClickItem(8);
                break;
            case "Lv9":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Soft);
                this.OnLvClickItem(9);
                break;
            case "Lv10":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Soft);
                this.OnLvClickItem(10);
                break;
            case "Lv11":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Soft);
                this.OnLvClickItem(11);
                break;
            case "Lv12":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Soft);
                this.OnLvClickItem(12);
                break;

            ////////     第三组 CAN    ///////////
            case "Lv13":
                // Cotton takes levels 13 to 18; Lv18 reads the last entry, charaters[17].
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Cotton);
                this.OnLvClickItem(13);
                break;

            case "Lv14":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Cotton);
                this.OnLvClickItem(14);
                break;

            case "Lv15":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Cotton);
                this.OnLvClickItem(15);
                break;

            case "Lv16":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Cotton);
                this.OnLvClickItem(16);
                break;

            case "Lv17":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Cotton);
                this.OnLvClickItem(17);
                break;

            case "Lv18":
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameState.Instance.SetSubject(GameState.Subject.Cotton);
                this.OnLvClickItem(18);
                break;
        }

        // Runs after the switch for every name, including names no case matches, so any click
        // wired here leaves for Hair with whatever GameState then holds.
        Loading.Create("Hair", 0f);
    }

    /// <summary>
    /// The body is empty, so a button wired to OnSetCity has no effect.
    /// </summary>
    public void OnSetCity(GameObject obj)
    {
    }

}
