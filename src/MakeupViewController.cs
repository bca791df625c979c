/*
 * Drives the makeup screen. It places the dressed model and background saved by an earlier view,
 * wires each makeup tool to the paint canvas it draws on, slides the model in and reacts to tool
 * events. Init must run before StartEnterAnim, because Init finds m_dressupModel and moves it to x
 * -8 for the slide. Save stores inactive copies in GameManager that persist across scene loads,
 * and InitDressupModel on a later view reparents them. The eyeshadow and lip handlers share one
 * pattern: a four-point tween, a block layer, and a return-to-bench callback that removes that
 * layer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using ZwUnitySdk.Util;
using UnityEngine.UI;
using ZwUnitySdk.Unity;
using ZwUnitySdk.Component;

public class MakeupViewController : BaseView
{
    Transform m_subjectBg;
    Transform m_dressupModel;
    Transform m_makeup;
    RenderTexturePainter m_browPaintCanvas;//11/17 11:25  eyebrow
    SpriteRenderer m_eye;                        // 眼睛
    RenderTexturePainter m_eyelashPaintCanvas;
    RenderTexturePainter m_eyeShadowPaintCanvas;
    RenderTexturePainter m_blushPaintCanvas;
    RenderTexturePainter m_facePaintCanvas;
    RenderTexturePainter m_lipPaintCanvas;
    public ParticleSystem m_starBlinkParticle;
    FingerTipController m_finger;
    private void Awake()
    {

    }

    /// <summary>
    /// The saved copies are reparented before the lookups run, so the Dressup and Bg children are
    /// searched with those copies already in place.
    /// </summary>
    public void Init()
    {
        InitDressupModel();
        BindingObjs();
        m_dressupModel.SetLocalPosX(-8);
    }

    /// <summary>
    /// Gives each paint canvas to the MakeupTool with the same role on the UI controller, so that
    /// tool's strokes land on that canvas. The lip canvas is shared by the plain lip tool and the
    /// colorful lip tool. The brow, eyelash and eye lookups run only when HairModel exists;
    /// otherwise those fields stay unset.
    /// </summary>
    private void BindingObjs()
    {
        m_subjectBg = transform.findChild("Bg->Subject_bg");
        m_dressupModel = transform.findChild("Dressup");
        m_makeup = m_dressupModel.findChild("Makeup");
        Transform hairModel = m_makeup.findChild("HairModel");
        if (hairModel != null)
        {
            m_browPaintCanvas = hairModel.findChild("Content->ModelSkin->makeup->EyeBrowPaintCanvas").GetComponent<RenderTexturePainter>();
            MakeupManager.Instance.uiController.m_browTool.GetComponent<MakeupTool>().painterCanvas = m_browPaintCanvas;

            m_eye = hairModel.findChild("Content->ModelSkin->eye->eye").GetComponent<SpriteRenderer>();

            m_eyelashPaintCanvas = hairModel.findChild("Content->ModelSkin->makeup->EyeLashPaintCanvas").GetComponent<RenderTexturePainter>();
            MakeupManager.Instance.uiController.m_eyelashTool.GetComponent<MakeupTool>().painterCanvas = m_eyelashPaintCanvas;
        }
        m_eyeShadowPaintCanvas = m_makeup.findChild("MakeupEx->EyeShadowPaintCanvas").GetComponent<RenderTexturePainter>();
        MakeupManager.Instance.uiController.m_eyeshadowTool.GetComponent<MakeupTool>().painterCanvas = m_eyeShadowPaintCanvas;
        m_blushPaintCanvas = m_makeup.findChild("MakeupEx->BlushPaintCanvas").GetComponent<RenderTexturePainter>();
        MakeupManager.Instance.uiController.m_blushTool.GetComponent<MakeupTool>().painterCanvas = m_blushPaintCanvas;

        m_facePaintCanvas = m_makeup.findChild("MakeupEx->FacePaintCanvas").GetComponent<RenderTexturePainter>();
        MakeupManager.Instance.uiController.m_facepaintTool.GetComponent<MakeupTool>().painterCanvas = m_facePaintCanvas;

        m_lipPaintCanvas = m_makeup.findChild("MakeupEx->lipPaintCanvas").GetComponent<RenderTexturePainter>();
        MakeupManager.Instance.uiController.m_lipTool.GetComponent<MakeupTool>().painterCanvas = m_lipPaintCanvas;
        MakeupManager.Instance.uiController.m_lipColorfulTool.GetComponent<MakeupTool>().painterCanvas = m_lipPaintCanvas;
    }

    /// <summary>
    /// Scale and position are reset because Save left the copies as inactive roots at x 3000.
    /// </summary>
    private void InitDressupModel()
    {
        if (GameManager.Instance.savedModel != null)
        {
            GameObject model = GameManager.Instance.savedModel;
            model.transform.parent = transform;
            model.transform.localScale = Vector3.one;
            model.transform.localPosition = Vector3.zero;
            model.SetActive(true);
        }
        if (GameManager.Instance.savedSubjectBg != null)
        {
            GameObject bg = GameManager.Instance.savedSubjectBg;
            bg.transform.parent = transform.findChild("Bg");
            bg.transform.localScale = Vector3.one;
            bg.transform.localPosition = Vector3.zero;
            bg.SetActive(true);
        }
    }

    /// <summary>
    /// 执行一些切换画面的特效(飞入，淡入等)
    /// </summary>
    public void StartEnterAnim()
    {
        StartCoroutine(StartGameAnim());
    }
    /// <summary>
    /// After 0.4 s, plays the slide sound and moves the model from x -8, set in Init, to 0 over one
    /// second with an ease-in.
    /// </summary>
    IEnumerator StartGameAnim()
    {
        yield return new WaitForSeconds(0.4f);
        GameAudio.Instance.PlaySlideIn();
        yield return m_dressupModel.DOLocalMoveX(0, 1).SetEase(Ease.InQuad).WaitForCompletion();


    }
    void ShowToolFinishParticle(Vector3 pos)
    {
        MakeupManager.Instance.quanpingsmallParticle.transform.position = pos;
        MakeupManager.Instance.quanpingsmallParticle.Play();
    }
    void ShowToolFinishScreenParticle()
    {
        MakeupManager.Instance.quanpingParticle.Play();
    }
    void ShowAnceFinishParticle(Vector3 pos)
    {
        m_starBlinkParticle.transform.position = pos;
        m_starBlinkParticle.Play();
        GameAudio.Instance.PlayToolComplete();
    }
    /// <summary>
    /// The animate argument is not used; only raycastTarget changes.
    /// </summary>
    void SetActiveTool(Transform tf, bool active = true, bool animate = false)
    {
        //将下层工具标记成不可点击，拿到最上层时再将其转为可点击状态
        //更有助于Raycast点击射线的处理，保证只会射线前端第一个碰撞体。
        tf.GetComponent<Image>().raycastTarget = active;
    }
    void ShowFinishParticle()
    {

        MakeupManager.Instance.quanpingParticle.Play();
        GameAudio.Instance.PlayToolComplete();
    }

    public void OnBrowClick(GameObject go)
    {
    }


    /// <summary>
    /// The button's name must be a number, and int.Parse throws if it is not. The name is made
    /// one-based: a button named 0 stores 1 and loads Makeup/eye/1.png into m_eye.
    /// </summary>
    public void OnEyeClick(GameObject go)
    {

        int index = int.Parse(go.name) + 1;
        GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Makeup_eye, index);
        string path = "Makeup/eye/" + index + ".png";
        StartCoroutine(LoadSpriteAndReplace(path, m_eye, (Texture2D obj) =>
        {

        }));
    }

    #region 点击腮红

    public void OnBlushClick(GameObject go)
    {
    }
    #endregion

    #region 面部涂鸦
    public void OnFacePainClick(GameObject go)
    {

    }
    public void ClearFacePaint()
    {
        m_facePaintCanvas.ClearCanvas();
    }
    /// <summary>
    /// Plays the eyeshadow application once the tool enters a zone. The tool and its dragging are
    /// disabled, and bench item 2's tick is hidden. The drag target then visits the zone collider's
    /// first four children for 0.4 s each, 1.6 s in all, so that collider needs at least four
    /// children.
    /// </summary>
    public void OnHoverEyeshadowZone(CollisionTriggerTool tool)
    {
        Transform uiroot = MakeupManager.Instance.uiController.transform;
        Transform toolBtn = uiroot.findChild("MakeupBench->Items->" + 2);
        Transform finish = toolBtn.findChild("FinishTick");
        tool.enabled = false;
        tool.SetDragEnable(false);
        if (finish != null)
            finish.gameObject.SetActive(false);
        //序列飞回去
        var seq = DOTween.Sequence();
        Transform maskPos = tool.currentCollider.transform;
        seq.Append(tool.drager.dragTarget.DOMove(maskPos.GetChild(0).position, 0.4f));
        seq.Append(tool.drager.dragTarget.DOMove(maskPos.GetChild(1).position, 0.4f));
        seq.Append(tool.drager.dragTarget.DOMove(maskPos.GetChild(2).position, 0.4f));
        seq.Append(tool.drager.dragTarget.DOMove(maskPos.GetChild(3).position, 0.4f));
        seq.Play();
        // The block layer stays up after the sequence ends. OnEyeShadowToolBack removes it once
        // the tool has flown back to the bench.
        BlockLayer.Show("BlockLayer2");
        seq.OnComplete(() =>
        {
            // Removing the handler before adding it keeps a single subscription, even if the zone
            // is hovered again before the return finishes.
            tool.drager.OnTweenOverAction -= OnEyeShadowToolBack;
            tool.drager.OnTweenOverAction += OnEyeShadowToolBack;
            tool.drager.BackPosition();
            tool.SetDragEnable(true);
            tool.enabled = true;
            if (finish != null)
                finish.gameObject.SetActive(true);

        });
    }
    /// <summary>
    /// Unsubscribes itself, so it runs only once per return.
    /// </summary>
    void OnEyeShadowToolBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnEyeShadowToolBack;
        BlockLayer.Remove(0);
    }

    /// <summary>
    /// Hides the tool's own tick while it is in use; OnEyeshadowToolEnd shows it again.
    /// </summary>
    public void OnEyeshadowToolStart(CollisionTriggerTool tool)
    {
        Transform finish = tool.transform.findChild("FinishTick");
        if (finish != null)
            finish.gameObject.SetActive(false);
    }
    public void OnEyeshadowToolEnd(CollisionTriggerTool tool)
    {
        Transform finish = tool.transform.findChild("FinishTick");
        if (finish != null)
            finish.gameObject.SetActive(true);
    }
    #endregion
    /// <summary>
    /// Runs the same sequence as the eyeshadow zone, but for bench item 4, and ends in
    /// OnLipToolBack.
    /// </summary>
    public void OnHoverLipZone(CollisionTriggerTool tool)
    {
        Transform uiroot = MakeupManager.Instance.uiController.transform;
        Transform toolBtn = uiroot.findChild("MakeupBench->Items->" + 4);
        Transform finish = toolBtn.findChild("FinishTick");
        tool.enabled = false;
        tool.SetDragEnable(false);
        if (finish != null)
            finish.gameObject.SetActive(false);
        //序列飞回去
        var seq = DOTween.Sequence();
        Transform maskPos = tool.currentCollider.transform;
        seq.Append(tool.drager.dragTarget.DOMove(maskPos.GetChild(0).position, 0.4f));
        seq.Append(tool.drager.dragTarget.DOMove(maskPos.GetChild(1).position, 0.4f));
        seq.Append(tool.drager.dragTarget.DOMove(maskPos.GetChild(2).position, 0.4f));
        seq.Append(tool.drager.dragTarget.DOMove(maskPos.GetChild(3).position, 0.4f));
        seq.Play();
        BlockLayer.Show("BlockLayer2");
        seq.OnComplete(() =>
        {
            tool.drager.OnTweenOverAction -= OnLipToolBack;
            tool.drager.OnTweenOverAction += OnLipToolBack;
            tool.drager.BackPosition();
            tool.SetDragEnable(true);
            tool.enabled = true;
            if (finish != null)
                finish.gameObject.SetActive(true);
        });
    }
    void OnLipToolBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnLipToolBack;
        BlockLayer.Remove(0);
    }
    public void OnLipToolStart(CollisionTriggerTool tool)
    {
        Transform finish = tool.transform.findChild("FinishTick");
        if (finish != null)
            finish.gameObject.SetActive(false);
    }
    public void OnLipToolEnd(CollisionTriggerTool tool)
    {
        Transform finish = tool.transform.findChild("FinishTick");
        if (finish != null)
            finish.gameObject.SetActive(true);
    }
    public void Save()
    {
        StartCoroutine(_DelaySave());
    }

    /// <summary>
    /// After 0.5 s, clones the model and the background as root objects marked DontDestroyOnLoad,
    /// so both survive a scene change. Each clone is left inactive at x 3000 until InitDressupModel
    /// reparents it. The names replace the (Clone) suffix that Instantiate adds.
    /// </summary>
    IEnumerator _DelaySave()
    {
        yield return new WaitForSeconds(0.5f);
        GameManager.Instance.savedModel = GameObject.Instantiate(m_dressupModel.gameObject);
        GameManager.Instance.savedModel.name = "Dressup";
        GameManager.Instance.savedModel.SetActive(false);
        GameManager.Instance.savedModel.transform.localPosition = new Vector3(3000, 0, 0);
        GameObject.DontDestroyOnLoad(GameManager.Instance.savedModel);
        // isAutoInit is cleared only on the copy's painters; the live canvases on this view keep
        // their setting.
        RenderTexturePainter[] renders = GameManager.Instance.savedModel.GetComponentsInChildren<RenderTexturePainter>();
        for (int i = 0; i < renders.Length; i++)
        {
            RenderTexturePainter paintCanvas = renders[i];
            paintCanvas.isAutoInit = false;
        }
        GameManager.Instance.savedSubjectBg = GameObject.Instantiate(m_subjectBg.gameObject);
        GameManager.Instance.savedSubjectBg.name = "Subject_bg";
        GameManager.Instance.savedSubjectBg.SetActive(false);
        GameManager.Instance.savedSubjectBg.transform.localPosition = new Vector3(3000, 0, 0);
        GameObject.DontDestroyOnLoad(GameManager.Instance.savedSubjectBg);
    }

    /// <summary>
    /// Returns the distance between markers p1 and p2 on each axis, times 100. Example: p1 at (-2,
    /// 3) and p2 at (2, -3) give (400, 600).
    /// </summary>
    protected override Vector2 GetSaveImageZoneSize()
    {
        Transform maskTF = transform.findChild("Makeup->SaveImageZone");
        Transform p1 = maskTF.findChild("p1");
        Transform p2 = maskTF.findChild("p2");
        Vector3 p1Pos = p1.localPosition;
        Vector3 p2Pos = p2.localPosition;
        return new Vector2(Mathf.Abs(p2Pos.x - p1Pos.x) * 100, Mathf.Abs(p1Pos.y - p2Pos.y) * 100);
    }

    protected override Transform GetSaveImageContainer()
    {
        return transform.findChild("Makeup");
    }
}
