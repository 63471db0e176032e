/*
 * Scrolls a RawImage's texture continuously by shifting its uvRect at m_speed per second of
 * unscaled time. Start sets the uvRect height to m_size and its width to m_size times the rect's
 * aspect ratio; a 200 by 100 rect with size 5 gives 10 by 5.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class RawImageScroller : MonoBehaviour
{
    [SerializeField]
    private RawImage m_rawImage;
    [SerializeField]
    private RectTransform m_rectTransform;
    [SerializeField]
    private Vector2 m_speed;
    [SerializeField]
    private float m_size = 5f;

    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset, which fills both
    /// references and sizes the uvRect.
    /// </summary>
    private void Reset()
    {
        m_rawImage = GetComponent<RawImage>();
        m_rectTransform = GetComponent<RectTransform>();
        Start();
    }

    void Start()
    {
        float aspect = m_rectTransform.rect.width / m_rectTransform.rect.height;

        var r = m_rawImage.uvRect;
        r.width = m_size * aspect;
        r.height = m_size;
        m_rawImage.uvRect = r;
    }

    void Update()
    {
        Rect r = m_rawImage.uvRect;
        r.x += m_speed.x * Time.unscaledDeltaTime;
        r.y += m_speed.y * Time.unscaledDeltaTime;
        m_rawImage.uvRect = r;
    }
}
