using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One photo in the Branch feed with a comment from a made-up follower
/// </summary>
public class BranchPost : MonoBehaviour
{
    [SerializeField]
    private RawImage m_photo = default;

    [SerializeField]
    private Text m_username = default;

    [SerializeField]
    private Text m_comment = default;

    [SerializeField]
    private NamesDatabase m_namesDatabase = default;

    public void Init(Texture2D texture)
    {
        m_photo.texture = texture;
        // Name and comment are picked separately, so any name can go with any comment.
        m_username.text = m_namesDatabase.GetRandomUsername();
        m_comment.text = m_namesDatabase.GetRandomComment();
    }
}
