using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Manages the Photo's Sub page instantiating the preview panel refrence by the amount
/// of photos taken
/// </summary>
public class PhotoManager : MonoBehaviour
{
    /// <summary>
    /// Refrence to our tile's container panel
    /// </summary>
    [SerializeField]
    private Transform panel;

    /// <summary>
    /// Reference to the tile prefab - we will instantiate into the container panel
    /// </summary>
    [SerializeField]
    private PhotoTile refrence;

    /// <summary>
    /// Reference to the photo count Text UI element - we don't want to show total minus one
    /// (1 is always added to the total, beacuse its 0 indexed)
    /// </summary>
    [SerializeField]
    private Text countText;

    [SerializeField]
    private GameObject nophotosmsg;

    //Instance photo tiles for each picture taken on start up
    private void Start()
    {
        int count = PhotoLoadingManager.Instance.GetTextureCount();
        // Shows the raw texture count, so the first photo at index 0 still counts as 1.
        countText.text = count.ToString();

        nophotosmsg.SetActive(count < 1);

        for (int i = 0; i < count; i++)
        {
            PhotoTile instance = Instantiate(refrence, panel);
            // Reset so the tile is not resized by the panel's scale on instantiate.
            instance.transform.localScale = Vector3.one;
            instance.Init(i);
        }

        // The template tile is hidden only after cloning, so the copies stay active.
        refrence.gameObject.SetActive(false);
    }
}
