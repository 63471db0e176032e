/*
 * Fills a scroll list with photo entries, first from the photos already loaded and then one per
 * new screenshot, with the newest at the top.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class ScreenshotViewer : MonoBehaviour
{
    [SerializeField]
    public Canvas screenshotViewer = default;
    [SerializeField]
    private Transform scrollContent = default;
    [SerializeField]
    private GameObject picturePrefab = default;
    [SerializeField]
    private FirstPersonController fpsController = default;
    [SerializeField]
    private BranchUserInfo userInfo = default;

    private void Start()
    {
        int count = PhotoLoadingManager.Instance.GetTextureCount();
        for(int i = 0; i < count; i++)
        {
            // Passing false here means photos loaded from storage do not raise the post count
            // again.
            AddScreenshot(PhotoLoadingManager.Instance.GetTexture(i), false);
        }
    }

    public void AddScreenshot(Texture2D texture, bool bumpCount = true)
    {
        GameObject go = Instantiate(picturePrefab, scrollContent);
        Transform t = go.transform;
        t.localScale = Vector3.one;
        t.SetAsFirstSibling();
        BranchPost branchPost = go.GetComponent<BranchPost>();
        branchPost.Init(texture);
        // Only new screenshots count as posts, and the profile stats refresh to show the new
        // total.
        if (bumpCount)
        {
            GameSaveManager.Instance.SaveData.PostCount++;
            userInfo.UpdateStats();
        }
    }
}
