/*
 * Runs a hair-styling scene. Init finds the model's transforms and renderers by path and gives the
 * hair colliders to four drag tools owned by the UI controller. Each tool's hover callback then
 * starts a coroutine that blocks input, animates the tool and writes the new style, type, subject
 * or color index into GameState. It then loads a replacement hair sprite and puts the tool back.
 * Every sprite reload also pushes the new texture into a decoration material's _MaskTex, so the
 * decorations follow the current hair shape. Save clones the model and background into persistent
 * objects. Init reattaches those clones later, when HairManager reports a makeup entry.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A BaseView whose save-image zone and container are the HairModel subtree. Every tool callback
/// relies on the fields that Init fills in.
/// </summary>
public class HairViewController : BaseView
{
    /// <summary>
    /// Background renderer under "Bg". InitHair sets its sprite, and Save clones it.
    /// </summary>
    private Transform m_subjectBg;
    /// <summary>
    /// Root "Dressup" object. Init parks it at local x -8, the enter animation slides it to 0, and
    /// Save clones it.
    /// </summary>
    private Transform m_dressupModel;
    /// <summary>
    /// HairModel transform under Dressup. Most path lookups start from here.
    /// </summary>
    private Transform m_model; 
    private Transform m_body;
    /// <summary>
    /// Clothing-top renderer. Only InitHair gives it a sprite.
    /// </summary>
    private SpriteRenderer m_topSR; 
    /// <summary>
    /// Left hair renderer. Its sprite comes from the "left" folders and uses the "x" file-name
    /// marker.
    /// </summary>
    private SpriteRenderer m_leftHairSR; 
    /// <summary>
    /// Right hair renderer. Its sprite comes from the "right" folders and uses the "y" file-name
    /// marker.
    /// </summary>
    private SpriteRenderer m_rightHairSR;
    /// <summary>
    /// Opaque RGB 255,201,26. Each color branch below overwrites it, so it only seeds the local
    /// renderColor.
    /// </summary>
    private Color m_defaultHairColor = new Color32(255, 201, 26, 255);
    private int m_leftHairStyleIndex = 1;
    private int m_rightHairStyleIndex = 1; 
    /// <summary>
    /// Path component on the left hair object. Its nodes are the route the scissors follow when
    /// cutting the left side.
    /// </summary>
    private iTweenPath m_scissor_leftPath;
    /// <summary>
    /// Same as the left path, for the right side.
    /// </summary>
    private iTweenPath m_scissor_rightPath;

    /// <summary>
    /// Bangs renderer. It is disabled when bangs are removed and re-enabled only after a new bangs
    /// sprite has loaded.
    /// </summary>
    private SpriteRenderer m_frontHairSR;
    /// <summary>
    /// Bangs collider. Its active state also serves as the "bangs shown" flag that
    /// OnDecorationClick reads.
    /// </summary>
    private Transform m_frontCollider;

    [Header("装饰")]
    private Transform m_decoration;
    /// <summary>
    /// Receives the left hair texture in _MaskTex each time the left hair sprite changes.
    /// </summary>
    public Material m_decoration_left_mat;
    /// <summary>
    /// Receives the right hair texture in _MaskTex each time the right hair sprite changes.
    /// </summary>
    public Material m_decoration_right_mat;
    /// <summary>
    /// Receives the bangs texture in _MaskTex when the bangs sprite or its color folder changes.
    /// </summary>
    public Material m_front_decoration_right_mat;
    /// <summary>
    /// Left side decoration renderer. Its sprite is loaded by OnDecorationClick, and the right side
    /// copies it.
    /// </summary>
    private SpriteRenderer m_decoration_left;
    private SpriteRenderer m_decoration_right;
    private Transform m_frontDecoration;
    /// <summary>
    /// Bangs decoration renderer, loaded from the BangDecoration folder.
    /// </summary>
    private SpriteRenderer m_decoration_front;


    private int m_leftHairColorIndex;
    private int m_rightHairColorIndex;
    private int m_frontHairColorIndex;
    private int m_frontHairStyleIndex;

    private int m_changeHairColorColliderIndex;

    /// <summary>
    /// Star effect played on the changed part, together with the tool-complete sound.
    /// </summary>
    public ParticleSystem m_starBlinkParticle;

    public Transform m_straightenToolAnim;
    /// <summary>
    /// Holds "left" and "right" children, each with "p1" and "p2" points for the straightening
    /// stroke.
    /// </summary>
    public Transform m_straightenToolAnimPos;

    /// <summary>
    /// Same left/right p1/p2 layout, used to move the curler tool itself.
    /// </summary>
    public Transform m_curlerToolAnimPos;

    /// <summary>
    /// Has "left", "right" and "front" children with p1/p2 points for the color tool.
    /// </summary>
    public Transform m_colorToolAnimPos;

    private FingerTipController m_finger;

    /// <summary>
    /// Must run before any tool callback, because those callbacks use the fields that BindingObjs
    /// sets. When entering from makeup, the saved model is reparented first so that the path
    /// lookups that follow run with it already under this view. InitHair is skipped in that case
    /// because the saved clone already carries its sprites.
    /// </summary>
    public void Init()
    {
        if (HairManager.isMakeupEnter)
        {
            InitDressupModel();
        }

        BindingObjs();

        // Starts the model off to the left. StartGameAnim later tweens it back to x 0.
        TransformKit.SetLocalPosX(m_dressupModel, -8.0f);

        if(HairManager.isMakeupEnter == false)
        {
            InitHair();
        }
    }

    /// <summary>
    /// Resolves every transform and renderer by "-&gt;"-separated path. It then hands each tool the
    /// colliders it may trigger on, together with their arrow tips, in matching array order.
    /// </summary>
    private void BindingObjs()
    {
        m_body = TransformKit.findChild(transform, "Dressup->Makeup->HairModel->Content->ModelSkin->body");

        m_subjectBg = TransformKit.findChild(transform, "Bg->Subject_bg");
        m_dressupModel = TransformKit.findChild(transform, "Dressup");
        m_model = TransformKit.findChild(m_dressupModel, "Makeup->HairModel");

        m_topSR = TransformKit.findChild(m_model, "Content->ModelSkin->dressup->Top").GetComponent<SpriteRenderer>();
        m_leftHairSR = TransformKit.findChild(m_model, "Content->Hairs->Hair->Left").GetComponent<SpriteRenderer>();
        m_rightHairSR = TransformKit.findChild(m_model, "Content->Hairs->Hair->Right").GetComponent<SpriteRenderer>();
        m_scissor_leftPath = m_leftHairSR.GetComponent<iTweenPath>();
        m_scissor_rightPath = m_rightHairSR.GetComponent<iTweenPath>();

        m_frontHairSR = TransformKit.findChild(m_model, "Content->Hairs->HairFront->Front").GetComponent<SpriteRenderer>();
        m_frontCollider = TransformKit.findChild(m_model, "Content->Hairs->HairFront->frontCollider");

        m_decoration = TransformKit.findChild(m_model, "Content->Hairs->Decoration");
        m_frontDecoration = TransformKit.findChild(m_model, "Content->Hairs->FrontDecoration");
        m_decoration_left = TransformKit.findChild(m_decoration, "Mask_l->left").GetComponent<SpriteRenderer>();
        m_decoration_right = TransformKit.findChild(m_decoration, "Mask_r->right").GetComponent<SpriteRenderer>();
        m_decoration_front = TransformKit.findChild(m_model, "Content->Hairs->FrontDecoration->Mask->front").GetComponent<SpriteRenderer>();

        var collider = TransformKit.findChild(m_model, "Content->Hairs->Hair->collider");
        var hair_left_collider = TransformKit.findChild(collider, "leftCollider").GetComponent<Collider2D>();
        var hair_right_collider = TransformKit.findChild(collider, "rightCollider").GetComponent<Collider2D>();
        var frontCollider_collider = m_frontCollider.GetComponent<Collider2D>();
        var hair_left_tips = TransformKit.findChild(m_model, "Content->Hairs->Hair->Left->Arrow");
        var hair_right_tips = TransformKit.findChild(m_model, "Content->Hairs->Hair->Right->Arrow");
        var frontCollider_tips = TransformKit.findChild(m_frontCollider, "Arrow");

        // The scissor, straightening and curler tools only get the left and right colliders. Their
        // hover handlers therefore only ever see those two names.
        CollisionTriggerTool scissorTool = HairManager.Instance.uiController.m_scissorTool.GetComponent<CollisionTriggerTool>();
        scissorTool.colliders = new Collider2D[2] { hair_left_collider, hair_right_collider };
        scissorTool.draggingTips = new Transform[2] { hair_left_tips, hair_right_tips };

        CollisionTriggerTool straightenTool = HairManager.Instance.uiController.m_straightenTool.GetComponent<CollisionTriggerTool>();
        straightenTool.colliders = new Collider2D[2] { hair_left_collider, hair_right_collider };
        straightenTool.draggingTips = new Transform[2] { hair_left_tips, hair_right_tips };

        CollisionTriggerTool curlerTool = HairManager.Instance.uiController.m_curlerTool.GetComponent<CollisionTriggerTool>();
        curlerTool.colliders = new Collider2D[2] { hair_left_collider, hair_right_collider };
        curlerTool.draggingTips = new Transform[2] { hair_left_tips, hair_right_tips };

        CollisionTriggerTool colorTool = HairManager.Instance.uiController.m_colorTool.GetComponent<CollisionTriggerTool>();
        // Only the color tool also gets the bangs collider. This is why OnHairColorToolHover
        // checks for a third name, "frontCollider".
        colorTool.colliders = new Collider2D[3] { hair_left_collider, hair_right_collider, frontCollider_collider };
        colorTool.draggingTips = new Transform[3] { hair_left_tips, hair_right_tips, frontCollider_tips };
    }

    /// <summary>
    /// Takes the clones made by _DelaySave, which were left inactive at x 3000. It parents them
    /// back under this view and the "Bg" node, resets their scale and position, and turns them on.
    /// A null saved object is simply skipped.
    /// </summary>
    private void InitDressupModel()
    {
        //model
        if (GameManager.Instance.savedModel != null)
        {
            var gb = GameManager.Instance.savedModel;
            gb.transform.parent = transform;
            gb.transform.localScale = Vector3.one;
            gb.transform.localPosition = Vector3.zero;
            gb.SetActive(true);
        }

        //subjectBg
        if (GameManager.Instance.savedSubjectBg != null)
        {
            var bg = GameManager.Instance.savedSubjectBg;
            bg.transform.parent = TransformKit.findChild(transform, "Bg");
            bg.transform.localScale = Vector3.one;
            bg.transform.localPosition = Vector3.zero;
            bg.SetActive(true);
        }
    }

    /// <summary>
    /// Fills the fresh model from sprites in BasePageManager.loadedSprite, keyed by HairManager's
    /// preload paths. Those entries must already be loaded, or the dictionary lookup fails.
    /// </summary>
    private void InitHair()
    {
        m_leftHairSR.sprite = BasePageManager.loadedSprite[HairManager.Instance.m_preloadPath_hair_left];
        m_rightHairSR.sprite = BasePageManager.loadedSprite[HairManager.Instance.m_preloadPath_hair_right];

        // Both sides are tinted from one initial index, looked up under the left-color match type.
        int hairStyle = GameState.Instance.GetMatchInitIndex(GameState.MatchType.Hair_left_color);
        m_leftHairSR.color = ConfigGameColor.Instance.GetHairColor(hairStyle);
        m_rightHairSR.color = ConfigGameColor.Instance.GetHairColor(hairStyle);

        // Bangs start hidden. Because the collider is off, the color tool cannot target bangs, and
        // the bangs decoration stays hidden in OnDecorationClick.
        m_frontCollider.gameObject.SetActive(false);
        // Seeds both decoration masks with the starting hair textures, so the decorations match
        // before any tool is used.
        m_decoration_left_mat.SetTexture("_MaskTex", m_leftHairSR.sprite.texture);
        m_decoration_right_mat.SetTexture("_MaskTex", m_rightHairSR.sprite.texture);

        //Top
        m_topSR.sprite = BasePageManager.loadedSprite[HairManager.Instance.m_preloadPath_top];
        m_topSR.sprite = BasePageManager.loadedSprite[HairManager.Instance.m_preloadPath_top];
        m_subjectBg.GetComponent<SpriteRenderer>().sprite = BasePageManager.loadedSprite[HairManager.Instance.m_preloadPath_subjectBg];
        m_body.GetComponent<SpriteRenderer>().sprite = BasePageManager.loadedSprite[HairManager.Instance.m_preloadPath_model]; 
    }

    /// <summary>
    /// Public entry that starts the slide-in coroutine. It needs Init to have placed the model at x
    /// -8 first.
    /// </summary>
    public void StartEnterAnim()
    {
        StartCoroutine(StartGameAnim());
    }

    /// <summary>
    /// Waits 0.4 s, plays the slide sound, then moves the model from its current x to 0 over 1 s
    /// with an InQuad ease, and yields until the tween completes.
    /// </summary>
    private IEnumerator StartGameAnim()
    { 
        yield return new WaitForSeconds(0.4f);
        GameAudio.Instance.PlaySlideIn();
        yield return m_dressupModel.transform.DOLocalMoveX(0f, 1f).SetEase(Ease.InQuad).WaitForCompletion();
    }

    /// <summary>
    /// Moves the shared small particle from HairManager to the given world position before playing
    /// it.
    /// </summary>
    private void ShowToolFinishParticle(Vector3 pos)
    {
        HairManager.Instance.quanpingsmallParticle.transform.position = pos;
        HairManager.Instance.quanpingsmallParticle.Play();
    }

    /// <summary>
    /// Plays HairManager's full-screen particle where it already is.
    /// </summary>
    private void ShowToolFinishScreenParticle()
    {
        HairManager.Instance.quanpingParticle.Play();
    }

    /// <summary>
    /// Used by every hair change to mark the finished part with stars and the completion sound.
    /// </summary>
    private void ShowHairFinishParticle(Vector3 pos)
    {
        m_starBlinkParticle.transform.position = pos;
        m_starBlinkParticle.Play();
        GameAudio.Instance.PlayToolComplete();
    }
    
    /// <summary>
    /// Turns raycast hits on the tool's UI Image on or off, which controls whether it can be
    /// grabbed.
    /// </summary>
    private void SetActiveTool(Transform tf, bool active = true, bool animate = false)
    {
        tf.GetComponent<Image>().raycastTarget = active;
    }

    private void ShowFinishParticle()
    {
    }
 
    private void StartSpaStep()
    {
    }

    /// <summary>
    /// Called when the scissors touch a hair collider. The name "leftCollider" means left; any
    /// other name is treated as right, since this tool only has the two colliders. Dragging is
    /// disabled until the popup closes or the cut finishes.
    /// </summary>
    public void OnHairStyleToolHover(CollisionTriggerTool tool)
    {
        var colliderTF = tool.currentCollider.GetComponent<Transform>();
        if (colliderTF)
        {
            if (colliderTF.name == "leftCollider")
            {
                OnHairStyleToolPopup(true, tool, colliderTF);
            }
            else
            {
                OnHairStyleToolPopup(false, tool, colliderTF);
            }
        }
        tool.SetDragEnable(false);
    }

    /// <summary>
    /// Opens the style popup anchored at the collider. When it closes, indices 1 to 18 start the
    /// cut. Any other index returns the tool to its start and arms the one-shot return handler;
    /// removing before adding keeps at most one subscription.
    /// </summary>
    private void OnHairStyleToolPopup(bool left, CollisionTriggerTool tool, Transform colliderTF)
    {
        HairStylePopupController aCtrl =
            BasePopUp.Show<HairStylePopupController>("HairStylePopup", colliderTF);
        aCtrl.m_left = left;
        aCtrl.onCloseEvent.AddListener(delegate ()
        {
            if (aCtrl.m_selectIndex >= 1 && aCtrl.m_selectIndex <= 18)
            {
                //hair
                StartCoroutine(OnHairStyleToolCutAnim(tool, aCtrl.m_left, aCtrl.m_selectIndex));
            }
            else
            {
                tool.SetDragEnable(true);
                tool.drager.BackPosition();
                tool.drager.OnTweenOverAction -= OnHairStyleToolTweenBack;
                tool.drager.OnTweenOverAction += OnHairStyleToolTweenBack;
            }
        });
    }

    /// <summary>
    /// Decodes the popup index into a style from 1 to 6 and a type from 1 to 3. For example,
    /// selectIndex 8 gives style (7/3)+1 = 3 and type 7%3+1 = 2, and 18 gives style 6, type 3.
    /// </summary>
    private IEnumerator OnHairStyleToolCutAnim(CollisionTriggerTool tool, bool left, int selectIndex)
    {
        int hairStyle = (selectIndex - 1) / 3 + 1;
        int hairType = (selectIndex - 1) % 3 + 1;

        // WaitForSeconds(0) still suspends the coroutine until a later frame before the block
        // layer goes up.
        yield return new WaitForSeconds(0f);
        // Blocks input for the whole cut. It is removed only inside the sprite-load callback at
        // the end.
        BlockLayer.Show("BlockLayer2");

        if (left)
        {
            GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_left_style, hairStyle);
            GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_left_type, hairType);
            // Stores the current subject with the side. Later straightening, curling and
            // recoloring then rebuild paths for the subject that was in effect at cut time, not
            // the current one.
            GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_left_subject, GameState.Instance.GetSubjectIndex());
        }
        else
        {
            GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_right_style, hairStyle);
            GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_right_type, hairType);
            GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_right_subject, GameState.Instance.GetSubjectIndex());
        }

        //开始剪头发
        var scissorTF = tool.drager.dragTarget.transform;
        var animator = scissorTF.GetComponent<Animator>();
        
        // With the NonAnim test effect, the scissor motion and sound are skipped, and the sprite
        // swaps at once.
        if(HairManager.Instance.m_testEffect != HairManager.TestEffect.NonAnim)
        {
            var ipath = m_scissor_rightPath;
            if (left)
            {
                ipath = m_scissor_leftPath;
            }

            // Copies the path component's nodes into an array so DOTween can follow them. Node 0
            // is also the entry point for the first move.
            var path = new Vector3[ipath.nodeCount];
            for (int i = 0; i < ipath.nodeCount; i++)
            {
                path[i] = ipath.nodes[i];
            }

            // Flies the scissors to the first node with a back-ease, then switches on the
            // animator's "Cut" state before following the path.
            yield return scissorTF.DOMove(path[0], 1f).SetEase(Ease.InBack).WaitForCompletion();
            animator.SetBool("Cut", true);


            // Starts the looping scissor sound. Its returned id is kept so this loop can be
            // stopped later.
            string soundId = AudioManager.Instance.PlayMusic("Sound/scissors", 1f, true, false);

            // Follows all nodes as a Catmull-Rom curve for 3.8 s at linear speed. The 10 and
            // Color.red arguments are the path resolution and the editor gizmo color.
            var tweener = scissorTF.DOPath(path, 3.8f, PathType.CatmullRom, PathMode.Full3D, 10, Color.red).SetEase(Ease.Linear);
            yield return tweener.WaitForCompletion();

            if (string.IsNullOrEmpty(soundId) == false)
            {
                AudioManager.Instance.StopMusicByGUID(soundId);
                soundId = null;
            }

            // Keeps the cutting animation running for 0.4 s after the path ends before clearing
            // "Cut".
            yield return new WaitForSeconds(0.4f);
            animator.SetBool("Cut", false);
        }

        //发色 
        var hairSR = (left ? m_leftHairSR : m_rightHairSR); 

        string hairTypeStr = hairType.ToString();
        string leftStr = left ? "left" : "right";
        string leftStr2 = left ? "x" : "y";
        Material decorationMaskMat = left ? m_decoration_left_mat : m_decoration_right_mat;

        // Subject folder and file prefix come from the subject stored for this side, which was
        // written just above.
        string subjectStr = left ? GameState.Instance.GetSubjectStrByIndex(GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_subject)) 
            : GameState.Instance.GetSubjectStrByIndex(GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_right_subject));
        string subjectChar = left ? GameState.Instance.GetSubjectCharByIndex(GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_subject))
            : GameState.Instance.GetSubjectCharByIndex(GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_right_subject));

        string url = null;
        Color renderColor = m_defaultHairColor;

        // Color index for this side decides which sprite folder is used and how the renderer is
        // tinted.
        int colorIndex = left?GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_color) : GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_right_color);

        // The colorful index uses pre-colored art from the "color" folder with a white tint. Any
        // other index uses neutral art from the "white" folder, tinted with the configured color.
        // Example: left, style 3, type 2, plain color gives
        // "Hair/Hair/{subjectStr}/white/left/{subjectChar}3x_2.png".
        if (GameState.colorfulIndex == colorIndex)
        {
            url = "Hair/Hair/" + subjectStr + "/color/" + leftStr + "/" + subjectChar + hairStyle + leftStr2 + "_" + hairTypeStr + ".png";
            renderColor = Color.white;
        }
        else
        {
            url = "Hair/Hair/" + subjectStr + "/white/" + leftStr + "/" + subjectChar + hairStyle + leftStr2 + "_" + hairTypeStr + ".png";
            renderColor = ConfigGameColor.Instance.GetHairColor(colorIndex);
        }

        // The callback gets the loaded texture and makes it this side's decoration mask. It then
        // re-enables and returns the tool, applies the tint, shows the stars, reports completion
        // through onActionDone, and only then lifts the input block.
        StartCoroutine(LoadSpriteAndReplaceFadeIn(url, hairSR, (obj) =>
        {
            decorationMaskMat.SetTexture("_MaskTex", obj);

            tool.SetDragEnable(true);
            tool.drager.BackPosition();
            tool.drager.OnTweenOverAction -= OnHairStyleToolTweenBack;
            tool.drager.OnTweenOverAction += OnHairStyleToolTweenBack;

            hairSR.GetComponent<SpriteRenderer>().color = renderColor;

            ShowHairFinishParticle(hairSR.transform.position);
            tool.onActionDone.Invoke(tool);
            BlockLayer.Remove();
            return;
        }));
    }

    /// <summary>
    /// When a drag ends, arms the style tool's one-shot handler for its return tween.
    /// </summary>
    public void OnHairStyleToolEnd(CollisionTriggerTool tool)
    {
        tool.drager.OnTweenOverAction -= OnHairStyleToolTweenBack;
        tool.drager.OnTweenOverAction += OnHairStyleToolTweenBack;
    }

    /// <summary>
    /// Removes itself the first time the return tween finishes, so the subscription does not build
    /// up over repeated drags.
    /// </summary>
    private void OnHairStyleToolTweenBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnHairStyleToolTweenBack;
    }


    public void OnStraightenToolStart()
    {
        GameAudio.Instance.PlayVO(3);
    }

    /// <summary>
    /// Lowers the hit side's type by one, but not below 1. For example, 3 becomes 2 and 1 stays 1.
    /// The old type is passed on so the animation can pick the sprite that matches the new value.
    /// </summary>
    public void OnStraightenToolHover(CollisionTriggerTool tool)
    {
        var colliderTF = tool.currentCollider.GetComponent<Transform>();
        if (colliderTF)
        {
            bool left = false;
            int oldType = -1;
            if (colliderTF.name == "leftCollider")
            {
                left = true;
                oldType =
                GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_type);
                int newtype = oldType - 1;
                if (newtype < 1 )
                {
                    newtype = 1;
                }
                
                GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_left_type, newtype);
            }
            else
            {
                oldType =
                GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_right_type);
                int newtype = oldType - 1;
                if (newtype < 1 )
                {
                    newtype = 1;
                }
                
                GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_right_type, newtype);
            }
            StartCoroutine(OnStraightenToolAnim(tool, left, oldType));
        }
        tool.SetDragEnable(false);
    }

    private IEnumerator OnStraightenToolAnim(CollisionTriggerTool tool, bool left, int oldType)
    {
        BlockLayer.Show("BlockLayer2");
        yield return new WaitForSeconds(0.0f);
        tool.drager.dragTarget.gameObject.SetActive(false);
        m_straightenToolAnim.gameObject.SetActive(true);
        Transform posTF = null;
        if (left)
        {
            posTF = m_straightenToolAnimPos.FindChild("left");
        }
        else
        {
            posTF = m_straightenToolAnimPos.FindChild("right");
        }

        Transform pos1 = posTF.FindChild("p1");
        Transform pos2 = posTF.FindChild("p2");
        m_straightenToolAnim.position = pos1.position;
        string soundId = AudioManager.Instance.PlayMusic("Sound/curl", 1f, true, false);

        yield return m_straightenToolAnim.DOMove(pos1.position, 1f).WaitForCompletion();
        yield return m_straightenToolAnim.DOMove(pos2.position, 1f).WaitForCompletion();

        //发色 
        var hairSR = left ? m_leftHairSR : m_rightHairSR;
        int hairStyle = left ? GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_style) : GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_right_style);
        string leftStr = left ? "left" : "right";
        string leftStr2 = left ? "x" : "y";
        string url = null;
        Material decorationMaskMat = left ? m_decoration_left_mat : m_decoration_right_mat;
        Color renderColor = m_defaultHairColor;
       
        string subjectStr = left ? GameState.Instance.GetSubjectStrByIndex(GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_subject)) 
        : GameState.Instance.GetSubjectStrByIndex(GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_right_subject));
        string subjectChar = left ? GameState.Instance.GetSubjectCharByIndex(GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_subject))
            : GameState.Instance.GetSubjectCharByIndex(GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_right_subject));

        int colorIndex = left?GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_color) : GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_right_color);
         
        if (GameState.colorfulIndex == colorIndex)
        {
            // Targets the type-1 sprite. Only when oldType is 3 does the branch below load "_2"
            // instead. This keeps the file in step with the stored type: 3→2 loads _2, 2→1 and 1→1
            // load _1.
            url = "Hair/Hair/" + subjectStr + "/color/" + leftStr + "/" + subjectChar + hairStyle + leftStr2 + "_1.png";
            renderColor = Color.white;
        }
        else
        {
            url = "Hair/Hair/" + subjectStr + "/white/" + leftStr + "/" + subjectChar + hairStyle + leftStr2 + "_1.png";
            renderColor = ConfigGameColor.Instance.GetHairColor(colorIndex);
        }

            // Loads the mid sprite for this side and the current color mode. In both branches, the
            // callback sets the mask and tint and then runs the closing stroke.
            if (oldType == 3)
        {
            
            string src = null;
            if (GameState.colorfulIndex == colorIndex)
            {
                src = "Hair/Hair/" + subjectStr + "/color/" + leftStr + "/" + subjectChar + hairStyle + leftStr2 + "_2.png";
            }
            else
            {
                src = "Hair/Hair/" + subjectStr + "/white/" + leftStr + "/" + subjectChar + hairStyle + leftStr2 + "_2.png";
            }

                StartCoroutine(LoadSpriteAndReplaceFadeIn(src, hairSR, (obj) =>
                {
                    decorationMaskMat.SetTexture("_MaskTex", obj);

                    hairSR.GetComponent<SpriteRenderer>().color = renderColor;

                    StartCoroutine(OnStraightenToolAnimFinishDo(pos1, pos2, soundId, hairSR, tool));
                }));
        }
        else
        {
                StartCoroutine(LoadSpriteAndReplaceFadeIn(url, hairSR, (obj) =>
                {
                    decorationMaskMat.SetTexture("_MaskTex", obj);


                    hairSR.GetComponent<SpriteRenderer>().color = renderColor;

                    StartCoroutine(OnStraightenToolAnimFinishDo(pos1, pos2, soundId, hairSR, tool));
                }));
        }
    }

    private IEnumerator OnStraightenToolAnimFinishDo(Transform pos1, Transform pos2, string soundId, SpriteRenderer hairSR, CollisionTriggerTool tool)
    {
        yield return m_straightenToolAnim.DOMove(pos1.position, 1f).WaitForCompletion();
        yield return m_straightenToolAnim.DOMove(pos2.position, 1f).WaitForCompletion();

        if (string.IsNullOrEmpty(soundId) == false)
        {
            AudioManager.Instance.StopMusicByGUID(soundId);
            soundId = null;
        }

        tool.SetDragEnable(true);
        tool.drager.BackPosition();
        tool.drager.OnTweenOverAction -= OnStraightenToolTweenBack;
        tool.drager.OnTweenOverAction += OnStraightenToolTweenBack;
        m_straightenToolAnim.gameObject.SetActive(false);
        tool.drager.dragTarget.gameObject.SetActive(true);

        ShowHairFinishParticle(hairSR.transform.position);
        tool.onActionDone.Invoke(tool);
        BlockLayer.Remove();
    }

    /// <summary>
    /// When a drag ends, arms the straightening tool's one-shot return-tween handler.
    /// </summary>
    public void OnStraightenToolEnd(CollisionTriggerTool tool)
    {
        tool.drager.OnTweenOverAction -= OnStraightenToolTweenBack;
        tool.drager.OnTweenOverAction += OnStraightenToolTweenBack;
    }

    /// <summary>
    /// Removes itself after the first return tween finishes.
    /// </summary>
    private void OnStraightenToolTweenBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnStraightenToolTweenBack;
    }
        
    public void OnCurlerToolStart()
    {
        GameAudio.Instance.PlayVO(4);
    }

    /// <summary>
    /// Raises the hit side's type by one, but not above 3. For example, 1 becomes 2 and 3 stays 3.
    /// The old type goes to the animation to choose the file.
    /// </summary>
    public void OnCurlerToolHover(CollisionTriggerTool tool)
    {
        var colliderTF = tool.currentCollider.GetComponent<Transform>();
        if (colliderTF)
        {
            bool left = false;
            int oldType = -1;
            if (colliderTF.name == "leftCollider")
            {
                left = true;
                oldType =
                GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_type);
                int newtype = oldType + 1;
                if (newtype > 3)
                {
                    newtype = 3;
                }
                
                GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_left_type, newtype);
            }
            else
            {
                oldType =
                GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_right_type);
                int newtype = oldType + 1;
                if (newtype > 3)
                {
                    newtype = 3;
                }
                
                GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_right_type, newtype);
            }
            StartCoroutine(OnCurlerToolAnim(tool, left, oldType));
        }

        tool.SetDragEnable(false);
    }

    /// <summary>
    /// Unlike straightening, the curler moves the dragged tool itself.
    /// </summary>
    private IEnumerator OnCurlerToolAnim(CollisionTriggerTool tool, bool left, int oldType)
    {
        BlockLayer.Show("BlockLayer2");
        yield return new WaitForSeconds(0.0f);
        string soundId = AudioManager.Instance.PlayMusic("Sound/curl", 1f, true, false);
        Transform posTF = null;
        if (left)
        {
            posTF = m_curlerToolAnimPos.FindChild("left");
        }
        else
        {
            posTF = m_curlerToolAnimPos.FindChild("right");
        }
        // The curler strokes between the same kind of p1/p2 pair, read from the curler's own
        // position holder.
        Transform pos1 = posTF.FindChild("p1");
        Transform pos2 = posTF.FindChild("p2");
        Transform animTF = tool.drager.dragTarget;

        yield return animTF.DOMove(pos1.position, 1f).WaitForCompletion();
        yield return animTF.DOMove(pos2.position, 1f).WaitForCompletion();

        //发色 
        var hairSR = left ? m_leftHairSR : m_rightHairSR;
        int hairStyle = left ? GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_style) : GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_right_style);
        string leftStr = left ? "left" : "right";
        string leftStr2 = left ? "x" : "y";
        string url = null;
        Material decorationMaskMat = left ? m_decoration_left_mat : m_decoration_right_mat;
        Color renderColor = m_defaultHairColor;
        string subjectStr = left ? GameState.Instance.GetSubjectStrByIndex(GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_subject)) 
        : GameState.Instance.GetSubjectStrByIndex(GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_right_subject));
        string subjectChar = left ? GameState.Instance.GetSubjectCharByIndex(GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_subject))
        : GameState.Instance.GetSubjectCharByIndex(GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_right_subject));

        int colorIndex = left?GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_color) : GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_right_color);
         
        if (GameState.colorfulIndex == colorIndex)
        {
            // Targets the type-3 sprite. Only oldType 1 loads "_2" instead, so 1→2 loads _2, 2→3
            // and 3→3 load _3, matching the stored type.
            url = "Hair/Hair/" + subjectStr + "/color/" + leftStr + "/" + subjectChar + hairStyle + leftStr2 + "_3.png";
            renderColor = Color.white;
        }
        else
        {
            url = "Hair/Hair/" + subjectStr + "/white/" + leftStr + "/" + subjectChar + hairStyle + leftStr2 + "_3.png";
            renderColor = ConfigGameColor.Instance.GetHairColor(colorIndex);
        }

            // Loads either the mid sprite or the type-3 sprite. In both branches, the callback
            // sets the mask and tint and then runs the closing stroke with the real tool.
            if (oldType == 1)
        {
            string src = null;
            if (GameState.colorfulIndex == colorIndex)
            {
                src = "Hair/Hair/" + subjectStr + "/color/" + leftStr + "/" + subjectChar + hairStyle + leftStr2 + "_2.png";
            }
            else
            {
                src = "Hair/Hair/" + subjectStr + "/white/" + leftStr + "/" + subjectChar + hairStyle + leftStr2 + "_2.png";
            }

                StartCoroutine(LoadSpriteAndReplaceFadeIn(src, hairSR, (obj) =>
                {
                    decorationMaskMat.SetTexture("_MaskTex", obj);


                    hairSR.GetComponent<SpriteRenderer>().color = renderColor;

                    StartCoroutine(OnCurlerToolAnimFinishDo(pos1, pos2, soundId, hairSR, tool));
                }));
        }
        else
        {
                StartCoroutine(LoadSpriteAndReplaceFadeIn(url, hairSR, (obj) =>
                {
                    decorationMaskMat.SetTexture("_MaskTex", obj);


                    hairSR.GetComponent<SpriteRenderer>().color = renderColor;

                    StartCoroutine(OnCurlerToolAnimFinishDo(pos1, pos2, soundId, hairSR, tool));
                }));
        }
    }

    private IEnumerator OnCurlerToolAnimFinishDo(Transform pos1, Transform pos2, string soundId, SpriteRenderer hairSR, CollisionTriggerTool tool)
    {
        Transform animTF = tool.drager.dragTarget;
        yield return animTF.DOMove(pos1.position, 1f).WaitForCompletion();
        yield return animTF.DOMove(pos2.position, 1f).WaitForCompletion();
        if (string.IsNullOrEmpty(soundId) == false)
        {
            AudioManager.Instance.StopMusicByGUID(soundId);
            soundId = null;
        }
        tool.SetDragEnable(true);
        tool.drager.BackPosition();
        tool.drager.OnTweenOverAction -= OnStraightenToolTweenBack;
        tool.drager.OnTweenOverAction += OnStraightenToolTweenBack;
        ShowHairFinishParticle(hairSR.transform.position);
        tool.onActionDone.Invoke(tool);
        BlockLayer.Remove();
    }

    /// <summary>
    /// When a drag ends, arms the curler's one-shot return-tween handler.
    /// </summary>
    public void OnCurlerToolEnd(CollisionTriggerTool tool)
    {
        tool.drager.OnTweenOverAction -= OnCurlerToolTweenBack;
        tool.drager.OnTweenOverAction += OnCurlerToolTweenBack;
    }

    /// <summary>
    /// Removes itself after the first return tween finishes.
    /// </summary>
    private void OnCurlerToolTweenBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnCurlerToolTweenBack;
    }
 

    public void OnHairFrontToolClick()
    {
        GameAudio.Instance.PlayToolPickup();
        HairManager.Instance.uiController.OnHairFrontIconsShow();
        GameAudio.Instance.PlayVO(5);
    }

    /// <summary>
    /// The icon's object name is its bangs style; int.Parse throws if the name is not an integer.
    /// Style 0 removes the bangs: the renderer, the collider (which blocks color-tool hits) and the
    /// bangs decoration are hidden, and -1 is stored.
    /// </summary>
    public void OnHairFrontIconClick(Transform tf)
    {
        var index = int.Parse(tf.name);
        if (index == 0)
        {
            m_frontHairSR.enabled = false;
            m_frontCollider.gameObject.SetActive(false);
            m_frontDecoration.gameObject.SetActive(false);
            GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_front_style, -1);
            return;
        }

        // Showing the collider lets the color tool reach the bangs, and it also lets
        // OnDecorationClick show the bangs decoration.
        m_frontCollider.gameObject.SetActive(true);
        m_frontDecoration.gameObject.SetActive(true);
        var style = index;
        GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_front_style, style);
        string url = null;
        Color renderColor = m_defaultHairColor;
        
        int colorIndex = GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_front_color);
        // Same colorful/plain split as the side hair, but the path is flat. For example, style 4
        // with a plain color gives "Hair/HairFront/white/4.png".
        if (GameState.colorfulIndex == colorIndex)
        {
            url = "Hair/HairFront/color/" + style + ".png";
            renderColor = Color.white;
        }
        else
        {
            url = "Hair/HairFront/white/" + style + ".png";
            renderColor = ConfigGameColor.Instance.GetHairColor(colorIndex);
        }
        // Uses the non-fading loader. The renderer is switched back on only inside the callback,
        // so removed bangs reappear once the new sprite has arrived.
        StartCoroutine(LoadSpriteAndReplace(url, m_frontHairSR, (obj) =>
        {
            m_frontHairSR.enabled = true;
            m_front_decoration_right_mat.SetTexture("_MaskTex", obj);
            m_frontHairSR.GetComponent<SpriteRenderer>().color = renderColor; 
            ShowHairFinishParticle(m_frontHairSR.transform.position);
        }));
    }

    /// <summary>
    /// Maps the collider name to a popup index: 1 for left, 2 for right, 3 for bangs. Other names
    /// open no popup. Dragging is switched off here in every case.
    /// </summary>
    public void OnHairColorToolHover(CollisionTriggerTool tool)
    {
        var colliderTF = tool.currentCollider.GetComponent<Transform>();
        if (colliderTF)
        {
            if (colliderTF.name == "leftCollider")
            {
                OnHairColorToolPopup(1, tool, colliderTF);
            }
            else if (colliderTF.name == "rightCollider")
            {
                OnHairColorToolPopup(2, tool, colliderTF);
            }
            else if (colliderTF.name == "frontCollider")
            {
                OnHairColorToolPopup(3, tool, colliderTF);
            }
        }
        tool.SetDragEnable(false);
    }

    /// <summary>
    /// Indices 0 to 35 from the color popup start recoloring, and 0 is later read as the colorful
    /// option. Other values return the tool to its start without arming a return-tween handler
    /// here.
    /// </summary>
    private void OnHairColorToolPopup(int index, CollisionTriggerTool tool, Transform colliderTF)
    {
        HairColorPopupController aCtrl =
            BasePopUp.Show<HairColorPopupController>("HairColorPopup", colliderTF);
        aCtrl.m_popIndex = index;
        aCtrl.onCloseEvent.AddListener(delegate ()
        {
            if (aCtrl.m_selectIndex >= 0 && aCtrl.m_selectIndex <= 35)
            {
                //hair
                StartCoroutine(OnHairColorToolCutAnim(tool, aCtrl.m_popIndex, aCtrl.m_selectIndex));
            }
            else
            {
                tool.SetDragEnable(true);
                tool.drager.BackPosition();
            }
        });
    }
    /// <summary>
    /// Picks the renderer, match type, anchor points and mask material for popup index 1, 2 or 3.
    /// It strokes the tool p1→p2, applies the color, strokes again, and then finishes.
    /// </summary>
    private IEnumerator OnHairColorToolCutAnim(CollisionTriggerTool tool, int popIndex, int colorIndex)
    {
        yield return new WaitForSeconds(0f);
        BlockLayer.Show("BlockLayer2");
        SpriteRenderer targetSR = null;
        GameState.MatchType targetMatchType = GameState.MatchType.Hair_left_color;
        Transform posTF = null;
        Material decorationMaskMat = null;
        switch (popIndex)
        {
            case 1:
                targetSR = m_leftHairSR;
                targetMatchType = GameState.MatchType.Hair_left_color;
                posTF = m_colorToolAnimPos.FindChild("left");
                decorationMaskMat = m_decoration_left_mat;
                break;
            case 2:
                targetSR = m_rightHairSR;
                targetMatchType = GameState.MatchType.Hair_right_color;
                posTF = m_colorToolAnimPos.FindChild("right");
                decorationMaskMat = m_decoration_right_mat;
                break;
            case 3:
                targetSR = m_frontHairSR;
                targetMatchType = GameState.MatchType.Hair_front_color;
                posTF = m_colorToolAnimPos.FindChild("front");
                decorationMaskMat = m_front_decoration_right_mat;
                break;
            default:
                break;
        }

        Transform pos1 = posTF.FindChild("p1");
        Transform pos2 = posTF.FindChild("p2");
        Transform animTF = tool.drager.dragTarget;

        // First stroke, made before any state changes, so the color appears mid-gesture.
        yield return animTF.DOMove(pos1.position, 1f).WaitForCompletion();
        yield return animTF.DOMove(pos2.position, 1f).WaitForCompletion();

        //发色
        if (targetSR)
        {
            // Both sides' subject strings are resolved up front, so the left and right branches
            // below can use the subject stored with each cut.
            int leftSubjectIndex = GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_subject);
            int rightSubjectIndex = GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_right_subject);
            string leftSubjectStr = GameState.Instance.GetSubjectStrByIndex(leftSubjectIndex);
            string rightSubjectStr = GameState.Instance.GetSubjectStrByIndex(rightSubjectIndex);
            string leftSubjectChar = GameState.Instance.GetSubjectCharByIndex(leftSubjectIndex);
            string rightSubjectChar = GameState.Instance.GetSubjectCharByIndex(rightSubjectIndex);
            // Reads the previous color before it is overwritten, to detect a switch between
            // colorful and plain.
            int lastColorIndex = GameState.Instance.GetMatchCustomIndex(targetMatchType);

            // Popup entry 0 stands for the colorful option, so it is stored as
            // GameState.colorfulIndex.
            if (colorIndex == 0)
            {
                colorIndex = GameState.colorfulIndex;
            } 
            GameState.Instance.SetMatchCustomIndex(targetMatchType, colorIndex);

            // A reload happens only when crossing between colorful and plain art. For example,
            // plain 5 → plain 7 only changes the tint, while colorful → plain 7 swaps in the white
            // sprite and then tints it.
            bool triggerChange = false;
            if (lastColorIndex == GameState.colorfulIndex && colorIndex != GameState.colorfulIndex)
            {
                triggerChange = true;
            }
            else if(lastColorIndex != GameState.colorfulIndex && colorIndex == GameState.colorfulIndex)
            {
                triggerChange = true;
            }

            if (m_leftHairSR == targetSR && triggerChange)
            {
                string leftStr = "left";
                string leftStr2 = "x";

                //毛发
                {

                    // Style and type come from GameState, so the reloaded sprite keeps the side's
                    // current cut and curl.
                    string hairStyleStr = GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_style).ToString();
                    string hairTypeStr = GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_type).ToString();
                    string subjectStr = leftSubjectStr;
                    string subjectChar = leftSubjectChar;

                string url = null;

                if (GameState.colorfulIndex == colorIndex)
                {
                    url = "Hair/Hair/" + subjectStr + "/color/" + leftStr + "/" + subjectChar + hairStyleStr + leftStr2 + "_" + hairTypeStr + ".png";
                }
                else
                {
                    url = "Hair/Hair/" + subjectStr + "/white/" + leftStr + "/" + subjectChar + hairStyleStr + leftStr2 + "_" + hairTypeStr + ".png";
                }

                    // This fade load only updates the mask in its callback. The tint is applied
                    // below, without waiting for the load.
                    StartCoroutine(LoadSpriteAndReplaceFadeIn(url, m_leftHairSR, (obj) =>
                    {
                        decorationMaskMat.SetTexture("_MaskTex", obj);
                    }));
                }
            }

            if (m_rightHairSR == targetSR && triggerChange)
            {
                string leftStr = "right";
                string leftStr2 = "y";

                //毛发
                {

                    string hairStyleStr = GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_right_style).ToString();
                    string hairTypeStr = GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_right_type).ToString();
                    string subjectStr = rightSubjectStr;
                    string subjectChar = rightSubjectChar;


                    string url = null;

                if (GameState.colorfulIndex == colorIndex)
                {
                    url = "Hair/Hair/" + subjectStr + "/color/" + leftStr + "/" + subjectChar + hairStyleStr + leftStr2 + "_" + hairTypeStr + ".png";
                }
                else
                {
                    url = "Hair/Hair/" + subjectStr + "/white/" + leftStr + "/" + subjectChar + hairStyleStr + leftStr2 + "_" + hairTypeStr + ".png";
               }

                    StartCoroutine(LoadSpriteAndReplaceFadeIn(url, m_rightHairSR, (obj) =>
                    {
                        decorationMaskMat.SetTexture("_MaskTex", obj);
                    }));
                }
            }

            // The bangs reload uses the stored bangs style in the flat HairFront path, without
            // subject or side.
            if (m_frontHairSR == targetSR && triggerChange)
            {
                //毛发
                {
                    string hairStyleStr = GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_front_style).ToString();
                    
                    string url = null;

                if (GameState.colorfulIndex == colorIndex)
                {
                    url = "Hair/HairFront/color/" + hairStyleStr + ".png";
                }
                else
                {
                    url = "Hair/HairFront/white/" + hairStyleStr + ".png";
               }

                    StartCoroutine(LoadSpriteAndReplaceFadeIn(url, m_frontHairSR, (obj) =>
                    {
                        decorationMaskMat.SetTexture("_MaskTex", obj);
                    }));
                }
            }
            
            // The tint is applied straight away for every target: white for colorful art,
            // otherwise the configured color.
            if(GameState.colorfulIndex == colorIndex)
            {
                targetSR.color = Color.white;
            }
            else
            {
                Color bg = ConfigGameColor.Instance.GetHairColor(colorIndex);
                targetSR.color = bg;
            }
            if (m_frontHairSR == targetSR)
            {
                GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_front_color, colorIndex);
            }
        }
        // Second stroke, followed by the stars, completion, and restoring and unblocking the tool.
        // Here completion is reported before dragging is re-enabled.
        yield return animTF.DOMove(pos1.position, 1f).WaitForCompletion();
        yield return animTF.DOMove(pos2.position, 1f).WaitForCompletion();

        ShowHairFinishParticle(targetSR.transform.position);
        tool.onActionDone.Invoke(tool);

        tool.SetDragEnable(true);
        tool.drager.BackPosition();
        BlockLayer.Remove();
    }

    /// <summary>
    /// When a drag ends, arms the color tool's one-shot return-tween handler.
    /// </summary>
    public void OnHairColorToolEnd(CollisionTriggerTool tool)
    {
        tool.drager.OnTweenOverAction -= OnHairColorToolTweenBack;
        tool.drager.OnTweenOverAction += OnHairColorToolTweenBack;
    }

    /// <summary>
    /// Removes itself after the first return tween finishes.
    /// </summary>
    private void OnHairColorToolTweenBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnHairColorToolTweenBack;
    }

    private static Action<Texture2D> func_marked_texture;
    /// <summary>
    /// Index 0 hides both decoration layers and stores -1. Any other index is stored, and the left
    /// decoration and bangs decoration are loaded from subject-specific folders. The bangs layer
    /// stays hidden while the bangs collider is inactive, that is, while no bangs are shown.
    /// </summary>
    public void OnDecorationClick(int index)
    {
        if (index == 0)
        {
            m_decoration.gameObject.SetActive(false);
            m_frontDecoration.gameObject.SetActive(false);
            GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_decoration, -1);
            return;
        }
        m_decoration.gameObject.SetActive(true);
        m_frontDecoration.gameObject.SetActive(true);
        if(m_frontCollider.gameObject.activeSelf == false)
        {
            m_frontDecoration.gameObject.SetActive(false);
        }
        GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_decoration, index);

        string url = null;
        // For example, index 2 loads "Hair/Decoration/{subject}/left/2.png". There is no
        // right-side file: the right renderer copies the left sprite once it has loaded.
        url = "Hair/Decoration/" + GameState.Instance.GetSubjectStr() + "/left/" + index + ".png";
        StartCoroutine(LoadSpriteAndReplace(url, m_decoration_left, (obj) =>
        {
            m_decoration_right.sprite = m_decoration_left.sprite;
            ShowHairFinishParticle(m_model.position);
        }));

        // The bangs decoration is loaded even when it is hidden, so it is ready if bangs are added
        // later.
        url = "Hair/BangDecoration/" + GameState.Instance.GetSubjectStr() + "/" + index + ".png";
        StartCoroutine(LoadSpriteAndReplace(url, m_decoration_front, (obj) =>
        {
        }));
    }

    /// <summary>
    /// Starts the delayed snapshot of the model and background for later scenes.
    /// </summary>
    public void Save()
    {
        StartCoroutine(_DelaySave());
    }

    /// <summary>
    /// Waits 0.5 s, then clones the current model and background. Each clone is renamed,
    /// deactivated, moved to x 3000 and marked DontDestroyOnLoad, so it survives the scene change
    /// until InitDressupModel reattaches it.
    /// </summary>
    private IEnumerator _DelaySave()
    {
        //保存娃娃模型
        yield return new WaitForSeconds(0.5f);
        GameManager.Instance.savedModel = Instantiate(m_dressupModel.gameObject);
        // Instantiate adds a "(Clone)" suffix, so the name is reset to "Dressup". This keeps path
        // lookups by that name working after reattachment.
        GameManager.Instance.savedModel.name = "Dressup";
        GameManager.Instance.savedModel.SetActive(false);
        GameManager.Instance.savedModel.transform.localPosition = new Vector3(3000, 0, 0);
        GameObject.DontDestroyOnLoad(GameManager.Instance.savedModel);

        //保存subjectBg
        GameManager.Instance.savedSubjectBg = Instantiate(m_subjectBg.gameObject);
        // Renamed for the same reason, back to the name it had under "Bg".
        GameManager.Instance.savedSubjectBg.name = "Subject_bg";
        GameManager.Instance.savedSubjectBg.SetActive(false);
        GameManager.Instance.savedSubjectBg.transform.localPosition = new Vector3(3000, 0, 0);
        GameObject.DontDestroyOnLoad(GameManager.Instance.savedSubjectBg);
    }

    /// <summary>
    /// Returns the spread between the p1 and p2 markers in the save zone, each axis as an absolute
    /// value scaled by 100. For example, p1 at (-2, 3) and p2 at (2, -3) give 400 × 600.
    /// </summary>
    protected override Vector2 GetSaveImageZoneSize()
    {
        Transform saveZone = TransformKit.findChild(transform, "HairModel->SaveImageZone");
        Transform point1 = TransformKit.findChild(saveZone, "p1");
        Transform point2 = TransformKit.findChild(saveZone, "p2");
        Vector3 pos1 = point1.localPosition;
        Vector3 pos2 = point2.localPosition;
        return new Vector2(Mathf.Abs(pos2.x - pos1.x) * 100, Mathf.Abs(pos1.y - pos2.y) * 100);
    }

    /// <summary>
    /// Tells BaseView which subtree to capture when saving an image.
    /// </summary>
    protected override Transform GetSaveImageContainer()
    {
        return TransformKit.findChild(transform, "HairModel");
    }
}
