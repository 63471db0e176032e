using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's profile at the top of the Branch feed
/// </summary>
public class BranchUserInfo : MonoBehaviour
{
    [SerializeField]
    private Text m_username = default;

    [SerializeField]
    private Text m_bio = default;

    [SerializeField]
    private Text m_location = default;

    [SerializeField]
    private Text m_postCount = default;

    [SerializeField]
    private Text m_followerCount = default;

    [SerializeField]
    private Text m_followingCount = default;

    [SerializeField]
    private Image m_icon = default;

    void Start()
    {
        UpdateStats();
    }

    /// <summary>
    /// Shows the profile as it is in the save data now
    /// </summary>
    public void UpdateStats()
    {
        SaveData saveData = GameSaveManager.Instance.SaveData;
        m_username.text = saveData.Username;
        m_bio.text = saveData.Bio;
        m_location.text = saveData.Location;
        m_postCount.text = saveData.PostCount.ToString();
        m_followerCount.text = saveData.FollowerCount.ToString();
        m_followingCount.text = saveData.FollowingCount.ToString();
        m_icon.sprite = IconDatabase.Instance.Icons[saveData.Icon].Icon;
    }
}
