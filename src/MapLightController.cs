/*
 * Twinkles the sprites on this object's children. Every three seconds, a child picked through
 * NumberKit fades out, back in, holds for ten seconds and fades out again. The first pass runs at
 * once, with no delay.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MapLightController : MonoBehaviour
{
    private List<SpriteRenderer> m_lightSprite = new List<SpriteRenderer>();
    private float animateSpeed = 0.75f;
    private void Awake()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            SpriteRenderer sprite = transform.GetChild(i).GetComponent<SpriteRenderer>();
            m_lightSprite.Add(sprite);
        }
    }
    private void Start()
    {
        StartCoroutine(UpdateLightTrigger());
    }
    private void Update()
    {
    }
    /// <summary>
    /// Each call runs one light, waits, and then starts a new coroutine instead of looping. The
    /// chain therefore has no exit condition of its own.
    /// </summary>
    private IEnumerator UpdateLightTrigger(float delay = 0)
    {
        UpdateLight();
        yield return new WaitForSeconds(delay);
        StartCoroutine(UpdateLightTrigger(3));

    }
    private void UpdateLight()
    {
        ShowLightAnim();
    }
    private void ShowLightAnim()
    {
        List<int> lights = NumberKit.GetNRandomFromZone(1, 0, m_lightSprite.Count - 1);
        RunLight(lights);
    }
    private void StopLightAnim()
    {

    }

    private void RunLight(List<int> lights)
    {
        for (int i = 0; i < lights.Count; i++)
        {
            SpriteRenderer sprite = m_lightSprite[lights[i]];
            RunOneLight(sprite);
        }
    }
    private void RunOneLight(SpriteRenderer sprite)
    {

        // One cycle lasts 0.75 + 0.75 + 10 + 0.75 = 12.25 s, so several cycles run at once. Each
        // sprite ends faded out.
        var seq = DOTween.Sequence();
        seq.Append(sprite.DOFade(0, animateSpeed));
        seq.Append(sprite.DOFade(1, animateSpeed));
        seq.AppendInterval(10);
        seq.Append(sprite.DOFade(0, animateSpeed));
        seq.AppendCallback(() =>{
            seq.Kill(true);
        });
        seq.Play();
    }
}
