using DG.Tweening;
using System.Collections;
using UnityEngine;

/// <summary>
/// appliues the lerp effect to the end credits screen
/// </summary>
public class EndCardEffects : MonoBehaviour
{
    /// <summary>
    /// Serialized lerp time field
    /// </summary>
    [SerializeField]
    private float m_lerpTime = 10;

    [SerializeField]
    private RectTransform m_maskObject;

    [SerializeField]
    private Vector2 m_targetSize;

    /// <summary>
    /// Static instance for easy access
    /// </summary>
    public static EndCardEffects Instance = null;

    /// <summary>
    /// Flag for ending the coroutine
    /// </summary>
    private bool m_lerpComplete;

    /// <summary>
    /// Holds reference to the current tween
    /// </summary>
    private Tween m_tween;


    /// <summary>
    /// Set the instance of the script
    /// </summary>
    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Make sure to Kill the tween when this object is destroyed
    /// </summary>
    private void OnDestroy() 
    {
        KillTween();        
    }

    /// <summary>
    /// Kills the tween if it's not null.
    /// </summary>
    private void KillTween()
    {
        if (m_tween !=  null)
        {
            m_tween.Kill(true);
            m_tween = null;
        }
    }

    /// <summary>
    /// Kicks of the lerp tween that controls the mask image on the end screen
    /// </summary>
    public IEnumerator TransitionIn()
    {
        KillTween();
        m_lerpComplete = false;

        // The mask is reset to full size before tweening so repeated calls always start from the
        // same point.
        m_maskObject.sizeDelta = m_targetSize;

        m_tween = m_maskObject.DOSizeDelta(Vector2.zero, m_lerpTime)
                              .SetUpdate(true)
                              .OnComplete(CompleteLerp);

        // The coroutine only ends when this tween completes; the previous one, killed above with
        // complete set to true, fires OnComplete before the flag is cleared.
        while (!m_lerpComplete)
        {
            yield return null;
        }

        m_lerpComplete = false;
    }

    /// <summary>
    /// The target for the end of our tween, will be called on complete if that actually happens :D
    /// </summary>
    private void CompleteLerp()
    {
        Debug.Log("Lerp complete");
        m_lerpComplete = true;
    }
}
