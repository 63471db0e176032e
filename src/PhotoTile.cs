using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class should only instantiated at runtime through its parent class PhotosManager
/// 
/// It provides a means of initiating a popup preview from an arbitary index.
/// </summary>
public class PhotoTile : MonoBehaviour
{
    /// <summary>
    /// Reference to the tiles raw image UI element, we will set its image at runtime
    /// </summary>
    [SerializeField]
    private RawImage rawImage;

    /// <summary>
    /// A reference to the photo viewer, required when we want to open the preview
    /// </summary>
    [SerializeField]
    private PhotoViewer viewer;

    /// <summary>
    /// The viewer index for this tile
    /// </summary>
    private int index;


    /// <summary>
    /// Initilize the tile with set image and index value
    /// </summary>
    /// <param name="i">Initial index for in-engine image picking</param>
    public void Init(int i)
    {
        // Index i matches PhotoLoadingManager order, so the viewer opens the same photo shown on
        // the tile.
        rawImage.texture = PhotoLoadingManager.Instance.GetTexture(i);
        index = i;
    }

    /// <summary>
    /// OnClick callback for opening preview screens
    /// </summary>
    public void OnClick()
    {
        viewer.OpenPopup(index);
    }
}
