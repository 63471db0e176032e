/*
 * Animates a mask RectTransform between zero size and m_targetSize with DOTween, as coroutines a
 * caller can yield on until the tween ends. TransitionIn shrinks it from the target size to zero,
 * and TransitionOut grows it from zero to the target. Each kills any running tween first, then
 * waits for CompleteLerp to set the completion flag. Instance points at the most recently awakened
 * copy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class LoadingTransitionEffects : MonoBehaviour
{
    [SerializeField]
    private RectTransform m_maskObject;

    [SerializeField]
    private Vector2 m_targetSize;

    [SerializeField]
    private float m_lerpTime = 10.0f;

    private bool m_lerpComplete = false;

    private Tween m_tween;

    public static LoadingTransitionEffects Instance = null;

    private void Awake()
    {
        Instance = this;
    }

    public IEnumerator TransitionIn()
    {
        m_lerpComplete = false;

        KillTween();

        m_maskObject.sizeDelta = m_targetSize;
        // SetUpdate(true) runs the tween on unscaled time, so it still completes while the time
        // scale is zero.
        m_tween = m_maskObject.DOSizeDelta(Vector2.zero, m_lerpTime)
            .SetUpdate(true)
            .OnComplete(CompleteLerp);

        while(!m_lerpComplete)
        {
            yield return null;
        }

        m_lerpComplete = false;
        yield break;
    }

    public IEnumerator TransitionOut()
    {
        m_lerpComplete = false;

        KillTween();

        m_maskObject.sizeDelta = Vector2.zero;
        m_tween = m_maskObject.DOSizeDelta(m_targetSize, m_lerpTime)
            .SetUpdate(true)
            .OnComplete(CompleteLerp);

        while (!m_lerpComplete)
        {
            yield return null;
        }

        m_lerpComplete = false;
        yield break;
    }

    private void CompleteLerp()
    {
        Debug.Log("Lerp complete");
        m_lerpComplete = true;
    }

    private void OnDestroy()
    {
        KillTween();
    }

    private void KillTween()
    {
        if(m_tween != null)
        {
            m_tween.Kill(true);
            m_tween = null;
        }
    }
}
