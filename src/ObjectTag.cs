using UnityEngine;

/// <summary>
/// Adds custom tags to gameobjects
/// </summary>
public class ObjectTag : MonoBehaviour
{
    /// <summary>
    /// An internal variable that can be edited in the editor
    /// </summary>
    [TextArea]
    public string objectTag;

    /// <summary>
    /// The objects renderer component
    /// </summary>
    public Renderer Renderer;

    /// <summary>
    /// Called on the scene start to set up the object's initial state
    /// </summary>
    private void Start()
    {
        Renderer = GetComponent<Renderer>();
        // Registers with the camera so it is checked for visibility; objects that start inactive
        // never register.
        CameraControl.Instance.AddObject(this);
    }

}
