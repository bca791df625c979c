/*
 * Tests the game's parts one at a time, some inside a loaded scene and some on bare objects built
 * in the test. Time is driven three ways: Wait through the host, Engine.Run for seconds of play,
 * and Engine.Step for single frames, where a part's progress is counted per frame. Each check
 * reads a part's state or the engine's log after a measured stretch of time. Most waits therefore
 * fall just before or just after the end of a timed change.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The parts the screens are made of: audio, look-ups, animation events, tool helpers
/// and the map's pieces.</summary>
public class PartsTests
{
    /// <summary>
    /// Builds a bare SpriteRenderer child at local (x, y, 0) whose sprite is loaded from Resources
    /// under the object's own name. The name thus doubles as the resource path, as with
    /// "Map/path.png".
    /// </summary>
    static SpriteRenderer Sprite(string name, Transform parent, float x = 0, float y = 0)
    {
        var sr = new GameObject(name).AddComponent<SpriteRenderer>();
        sr.transform.SetParent(parent, false);
        sr.transform.localPosition = new Vector3(x, y, 0);
        sr.sprite = Resources.Load<Sprite>(name);
        return sr;
    }

    [Fact]
    public void GameAudioPraisesEveryThirdCallAndPlaysVoicesAndMusic() => Fresh.Run(() =>
    {
        // Six calls with praise on every third one give two praise lines, and the test expects
        // those two to differ.
        for (int i = 0; i < 6; i++) GameAudio.Instance.PlayRandomSound();
        var praise = Engine.log.Where(l => l.StartsWith("sound VO/random/")).ToList();
        Assert.Equal(2, praise.Count);
        Assert.NotEqual(praise[0], praise[1]);
        GameAudio.Instance.PlayVO(14);
        Assert.Equal("sound VO/25-one star", Engine.log.Last());
        // A VO number with no clip logs the not-found line in place of a sound.
        GameAudio.Instance.PlayVO(39);
        Assert.Equal("####  No VO found ####", Engine.log.Last());
        State.SetSubject(GameState.Subject.Soft);
        GameAudio.Instance.PlayBackgroundMusicBySubject();
        Assert.Equal("sound BGM/3-Candy, Sweets and Butterflies - Full version", Engine.log.Last());
        // A second call with the subject unchanged starts no new music, so only one BGM line is
        // ever logged.
        GameAudio.Instance.PlayBackgroundMusicBySubject();
        Assert.Single(Engine.log, l => l.StartsWith("sound BGM/"));
    });

    [Fact]
    public void LookUpsGiveColoursTextsAndSceneNames() => Fresh.Run(() =>
    {
        var colors = ConfigGameColor.Instance;
        Assert.Equal(Color.white, colors.GetHairColor(0));
        Assert.Equal(new Color(1, 195f / 255, 56f / 255), colors.GetHairColor(1));
        Assert.Equal(Color.white, colors.GetHairColor(36));
        Assert.Equal((Color)new Color32(0xEE, 0x1F, 0x7A, 255), colors.GetPenColor(0));
        Assert.Equal(colors.GetPenColor(3), colors.GetShoesColor(3));
        Assert.Equal(Color.black, colors.GetShoesColor(15));
        Assert.Equal("Do you like the game? Rate us, please!", ConfigText.GetInstance().getValue("rate_us"));
        Assert.Throws<KeyNotFoundException>(() => ConfigText.GetInstance().getValue("missing"));
        Assert.Equal("torvilor_noncore_story", GameConfig.GASceneName(GameConfig.SceneName.Story));
        Assert.Equal("torvilor_core_makeup", GameConfig.GASceneName(GameConfig.SceneName.Makeup));
    });

    [Fact]
    public void AnimEventSplitsItsStringForTheListener() => Fresh.Run(() =>
    {
        var anim = new GameObject("Anim").AddComponent<Bone2D.AnimEvent>();
        // Fired before any listener is added, so this event reaches no one. got ends with two
        // entries, both from later calls.
        anim.OnAnimEvent(new AnimationEvent { stringParameter = "cut" });
        var got = new List<Bone2D.EventData>();
        anim.onDragonBoneEvent += got.Add;
        // The string splits on "$$": "cut" becomes eventName and "knife" becomes sound, leaving
        // stringParam null. The int 2 and the float 0.5 pass through unchanged.
        anim.OnAnimEvent(new AnimationEvent { stringParameter = "cut$$knife", intParameter = 2, floatParameter = 0.5f });
        // An empty string still raises the event, with a null eventName and the int 3.
        anim.OnAnimEvent(new AnimationEvent { stringParameter = "", intParameter = 3 });
        Assert.Equal(("cut", null, "knife", 2, 0.5f), (got[0].eventName, got[0].stringParam, got[0].sound, got[0].intParam, got[0].floatParam));
        Assert.Equal((null, 3), (got[1].eventName, got[1].intParam));
        Assert.Equal(2, got.Count);
    });

    [Fact]
    public void ToolBenchTicksEachToolOnceAndResets() => Fresh.Run(() =>
    {
        Start("Hair", 2);
        var bench = Get<ToolBench>("Bench");
        var scissors = Find("Scissors").transform;
        bench.ShowToolFinishTick(scissors);
        // The same tool ticked twice counts only once, so m_finishCount stays at 1.
        bench.ShowToolFinishTick(scissors);
        Assert.Equal(1, bench.m_finishCount);
        Assert.NotNull(scissors.Find("FinishTick"));
        bench.Reset();
        // Reset's results are checked after 0.1 s of play, by which time the count is 0 and the
        // FinishTick child is gone.
        Wait(0.1f);
        Assert.Equal(0, bench.m_finishCount);
        Assert.Null(scissors.Find("FinishTick"));
    });

    [Fact]
    public void AttachHelperSnapsTheToolOnAndSendsItBack() => Fresh.Run(() =>
    {
        Start("Hair", 2);
        var tool = Get<CollisionTriggerTool>("Scissors");
        var target = Find("leftCollider");
        var mark = target.AddComponent<SpriteRenderer>();
        // The hidden SpriteRenderer on the target is the mark the helper is expected to show
        // partway through the attach.
        mark.enabled = false;
        var home = tool.drager.dragTarget.position;
        bool done = false;
        var helper = new GameObject("Helper").AddComponent<ToolHoverAttachHelper>();
        helper.SetFinishCallBack(() => done = true);
        helper.AttachGameObject(tool, target);
        Assert.False(tool.drager.enabled);
        // While the attach runs, dragging is off and the target's collider is out of the tool's
        // collider list.
        Assert.DoesNotContain(target.GetComponent<Collider2D>(), tool.colliders);
        // At 0.65 s the mark shows. By 0.65 + 0.5 = 1.15 s the helper has run the callback,
        // re-enabled dragging and destroyed itself, and the tool is back where its drag target
        // started.
        Wait(0.65f);
        Assert.True(mark.enabled);
        Wait(0.5f);
        Assert.True(done && tool.drager.enabled && helper == null);
        Assert.Equal(home, tool.drager.dragTarget.position);
    });

    [Fact]
    public void HoverFadeFadesOverItsTimeAndFinishesOnce() => Fresh.Run(() =>
    {
        var fade = new ToolHoverFade { m_target = new GameObject("Dirt").AddComponent<SpriteRenderer>() };
        int finished = 0;
        fade.m_progressFinishAction = () => finished++;
        // Thirty frames of hover take the fade a quarter of the way, so alpha is 1 - 0.25 = 0.75.
        // At that rate, 120 frames reach the end, well inside the 150 run in all, and the finish
        // action still fires only once.
        for (int i = 0; i < 30; i++) { Engine.Step(); fade.OnHover(); }
        Assert.Equal(0.75f, fade.m_target.color.a, 2);
        Assert.Equal(0.25f, fade.m_progress, 2);
        for (int i = 0; i < 120; i++) { Engine.Step(); fade.OnHover(); }
        Assert.Equal(1, finished);
        Assert.True(fade.m_target.color.a < 0.1f);
        fade.Reset();
        fade.OnHover();
        Assert.True(fade.m_target.color.a > 0.9f);
        // Fading in finishes at the same progress, near full alpha.
        var fadeIn = new ToolHoverFade { m_target = fade.m_target, m_isFade = false };
        fadeIn.m_progressFinishAction = () => finished++;
        for (int i = 0; i < 30; i++) { Engine.Step(); fadeIn.OnHover(); }
        Assert.Equal(1, finished);
        for (int i = 0; i < 120; i++) { Engine.Step(); fadeIn.OnHover(); }
        Assert.Equal(2, finished);
    });

    [Fact]
    public void GroundScrollFollowsADragFlingsAndReordersItsBlocks() => Fresh.Run(() =>
    {
        State.SetMode(GameState.Mode.Level);
        Start("Map", 4);
        var container = Find("Container").transform;
        float x = container.position.x;
        // With no input, the container drifts left by about 0.4 in one second.
        Wait(1);
        Assert.Equal(x - 0.4f, container.position.x, 1);
        var order = string.Join(",", new[] { "Block_A", "Block_B", "Block_C" }.Select(b => Find(b).transform.localPosition.x));
        // The drag from Block_B onto Block_A is expected to fling the container more than 3 units
        // left. It keeps moving, over 1.5 more, in the following second.
        Drag("Block_B", "Block_A");
        Assert.True(container.position.x < x - 3);
        x = container.position.x;
        Wait(1);
        Assert.True(container.position.x < x - 1.5f);
        // Once moved, the blocks are read sorted by x. Their order has changed, but each stays
        // 5.12 from the next.
        var blocks = new[] { "Block_A", "Block_B", "Block_C" }.Select(b => Find(b).transform.localPosition.x).OrderBy(v => v).ToArray();
        Assert.NotEqual(order, string.Join(",", new[] { "Block_A", "Block_B", "Block_C" }.Select(b => Find(b).transform.localPosition.x)));
        Assert.Equal(5.12f, blocks[1] - blocks[0], 3);
        Assert.Equal(5.12f, blocks[2] - blocks[1], 3);
        // A swipe to the right, below the lands, turns the scroll right; a tap there keeps it so.
        void Swipe(float fromX, float toX)
        {
            // Each point is world (x, -3) mapped to the screen. The pointer is held for 11 frames
            // stepping from fromX to toX in tenths, then released on one more frame.
            Vector2 Point(float x) => Camera.main.WorldToScreenPoint(new Vector3(x, -3, 0));
            for (int i = 0; i <= 10; i++) { Engine.SetPointer(Point(fromX + (toX - fromX) * i / 10), true); Engine.Step(); }
            Engine.SetPointer(Point(toX), false);
            Engine.Step();
        }
        Swipe(-2, 2);
        Wait(2);
        Swipe(0, 0);
        x = container.position.x;
        Wait(1);
        Assert.True(container.position.x > x);
    });

    [Fact]
    public void MapSignMovesBetweenRoadLevels() => Fresh.Run(() =>
    {
        var roads = new GameObject("Roads").transform;
        // Two road levels, L1 at (0, 0) and L2 at (4, 1), set as the sign's m_roadsTF.
        Sprite("L1", roads, 0, 0);
        Sprite("L2", roads, 4, 1);
        var sign = new GameObject("Sign").AddComponent<MapSign>();
        sign.m_roadsTF = roads;
        // Position 2 is L2, so the sign sits at (4, 1, 0), with zero scale before any move.
        sign.SetCurrentPosition(2);
        Assert.Equal((new Vector3(4, 1, 0), Vector3.zero), (sign.transform.localPosition, sign.transform.localScale));
        // Moving from 2 to 1 returns 7. By 2.1 s its scale x has reached 1, and after 5 s more it
        // rests on L1 at zero scale. Moving from 1 to 2 turns it to scale x -1 instead.
        Assert.Equal(7, sign.Move(2, 1));
        Engine.Run(2.1f);
        Assert.Equal(1, sign.transform.localScale.x, 2);
        Engine.Run(5);
        Assert.Equal((Vector3.zero, Vector3.zero), (sign.transform.localPosition, sign.transform.localScale));
        sign.Move(1, 2);
        Engine.Run(2.1f);
        Assert.Equal(-1, sign.transform.localScale.x, 2);
    });

    [Fact]
    public void TreePathGrowsAndShrinksItsCover() => Fresh.Run(() =>
    {
        var path = new GameObject("Path").AddComponent<MapTreePath>();
        path.m_fromSprite = Sprite("Map/path.png", path.transform);
        // The path sprite is 4 tall, and the cover grows to that height: about 2 after 1 s and 4
        // after 2.2 s. Back shrinks it to 0 within 2.2 s, and each run logs begin and end once.
        path.m_fromSprite.transform.localScale = new Vector3(1, 4, 1);
        path.m_fromCoverSprite = Sprite("Map/path_cover.png", path.transform);
        var said = "";
        path.m_beginAction = () => said += "begin ";
        path.m_endAction = () => said += "end ";
        path.Go();
        Engine.Run(1);
        Assert.Equal(2, path.m_fromCoverSprite.size.y, 1);
        Engine.Run(1.2f);
        Assert.Equal(4, path.m_fromCoverSprite.size.y, 1);
        path.Back();
        Engine.Run(2.2f);
        Assert.Equal(0, path.m_fromCoverSprite.size.y, 1);
        Assert.Equal("begin end begin end ", said);
    });

    [Fact]
    public void RoadNodeStatesAndClickAnimation() => Fresh.Run(() =>
    {
        Start("Map", 1);
        var node = new GameObject("Node").AddComponent<MapRoadNode>();
        node.gameObject.AddComponent<BoxCollider2D>();
        node.transform.position = new Vector3(2, 1, 0);
        node.m_num = Sprite("Num", node.transform).transform;
        Sprite("num", node.m_num);
        (node.mapStatusGray, node.mapStatusUnPlayed, node.mapStatusPlayed) = (new Sprite(), new Sprite(), new Sprite());
        node.SetNodeState(MapRoadNode.State.Gray);
        Assert.False(node.GetComponent<Collider2D>().enabled);
        Assert.Equal((Color)new Color32(134, 134, 134, 255), node.m_num.Find("num").GetComponent<SpriteRenderer>().color);
        node.SetNodeState(MapRoadNode.State.Played);
        Assert.True(node.GetComponent<Collider2D>().enabled);
        Assert.Same(node.mapStatusPlayed, node.m_num.GetComponent<SpriteRenderer>().sprite);
        // ClickAnim moves MapManager's togetherParticle to the node and plays it. The node's scale
        // is back to one by 0.6 s.
        node.ClickAnim();
        Assert.Equal(node.transform.position, MapManager.Instance.togetherParticle.transform.position);
        Assert.True(MapManager.Instance.togetherParticle.isPlaying);
        Wait(0.6f);
        Assert.Equal(Vector3.one, node.transform.localScale);
    });

    [Fact]
    public void MapLightsFadeOutAndBackIn() => Fresh.Run(() =>
    {
        // At 0.6 s at least one light is faded out. By 1.6 s all are back above 0.9 alpha, and by
        // 3.8 s one has begun to fade again.
        Start("Map", 0.6f);
        var lights = Find("Lights").GetComponentsInChildren<SpriteRenderer>();
        Assert.Contains(lights, l => l.color.a < 0.1f);
        Wait(1);
        Assert.All(lights, l => Assert.True(l.color.a > 0.9f));
        Wait(2.2f);
        Assert.Contains(lights, l => l.color.a < 0.9f);

        // A lone light is picked again every 3 s: its first sequence's last fade-out shows, as the
        // later sequences' finished fades no longer hold it.
        var one = new GameObject("OneLight");
        var light = Sprite("Light", one.transform);
        one.AddComponent<MapLightController>();
        Wait(12.1f);
        Assert.True(light.color.a < 0.5f);
    });
}
