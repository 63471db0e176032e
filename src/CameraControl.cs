using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class handles all post processing control for the in-game camera,
/// allows for taking screenshots
/// </summary>
public class CameraControl : MonoBehaviour
{
    #region Serialized fields
    [Header("Cameras")]
    
    [SerializeField]
    public Camera normalVeiw;  // The FPC main camera

    [SerializeField]
    public Camera cameraVeiw;  // The main camera for the camera screen

    [Header("UI References")]

    [SerializeField]
    private Canvas cameraUI;  // UI of the camera, enabled and disabled for screenshots

    [SerializeField]
    private Animator cameraVFX;  // The animator for the VFX UI in-game

    [Header("UI Sounds")]

    [SerializeField]
    public AudioSource audioSourceFlash;  // The audio source used for the flash sound

    [SerializeField]
    public AudioSource audioSourceSwipe;  // The audio source used for the swipe sound

    [SerializeField]
    private ScreenshotViewer screenshotViewer;  

    [SerializeField]
    private StickerLocker[] m_cameraStickers;

    /// <summary>
    /// The list of all currently tagged objects
    /// </summary>
    [SerializeField]
    private List<ObjectTag> taggedObjects = new List<ObjectTag>();

    /// <summary>
    /// The list of all current visible objects
    /// </summary>
    [SerializeField]
    private List<ObjectTag> visibleObjects = new List<ObjectTag>();
    #endregion

    /// <summary>
    /// The static instance of this object
    /// </summary>
    private static CameraControl s_instance = null;

    /// <summary>
    /// Get the instance of this object
    /// </summary>
    public static CameraControl Instance
    {
        get
        {
            // Looked up lazily, so callers in Start of other objects can reach it even if this one
            // has not run yet.
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<CameraControl>();
            }
            return s_instance;
        }
    }

    #region Initialisation
    /// <summary>
    /// Initialize all fields of this object
    /// </summary>
    public void Start()
    {
        cameraVeiw.enabled = false;
        normalVeiw.enabled = true;
    }
    #endregion

    /// <summary>
    /// Check for player input 
    /// </summary>
    public void Update()
    {
        if (Input.GetKeyUp(KeyCode.Space))
        {
            // Photos can only be taken while the camera view is active.
            if (cameraVeiw.enabled)
            {
                TakeRenTexScreenshot();  // Take the screenshot...
                cameraVFX.SetTrigger("Flash");  // Trigger the flash effect...
                audioSourceFlash.Play();
                UnlockManager.Instance.TakePhoto(cameraVeiw.transform);
            }
        }
    }
    #region Camera Switching
    /// <summary>
    /// Switches the current camera and play the appropriate VFX,
    /// should be attached to the toggle switching cameras
    /// uses the toggle's isOn callback.
    /// </summary>
    public void SwitchCameras()
    {
        // Opening switches at once; closing is deferred to CloseCamera, so pressing again
        // mid-close starts a second coroutine, which closes to the same state.
        if (!cameraVeiw.enabled)
        {
            cameraVeiw.enabled = !cameraVeiw.enabled;
            normalVeiw.enabled = !normalVeiw.enabled;
            cameraVFX.SetBool("Show", true);
            UIManager.Instance.SetCameraUIEnabled(cameraVeiw.enabled);
            audioSourceSwipe.Play();

            for (int i = 0; i < m_cameraStickers.Length; i++)
            {
                m_cameraStickers[i].Evaluate();
            }
        }
        else
        {
            // Play the animation, disable the camera when done
            StartCoroutine(CloseCamera());
            audioSourceSwipe.Play();
        }
    }

    /// <summary>
    /// Plays the closing animation and switches over both cameras
    /// </summary>
    /// <returns></returns>
    public IEnumerator CloseCamera()
    {
        cameraVFX.SetBool("Show", false);
        bool animating = true;

        while (animating)
        {
            AnimatorStateInfo state = cameraVFX.GetCurrentAnimatorStateInfo(0);
            // Keeps waiting until the "CameraClose" state is playing and has passed 99% of its
            // length; while another state is current the loop continues, so the close clip must
            // exist on layer 0 or this never ends.
            animating = !state.IsName("CameraClose") || state.normalizedTime <= 0.99f;
            yield return null;
        }

        // Back to the normal camera, Toggle animation
        cameraVeiw.enabled = false;
        normalVeiw.enabled = true;
        UIManager.Instance.SetCameraUIEnabled(cameraVeiw.enabled);
    }
    #endregion

    #region Screenshot Handling

    /// <summary>
    /// Setup a temporary RenderTexture for taking screenshots,
    /// Read the pixels onto a Texture2D and save to disk
    /// </summary>
    void TakeRenTexScreenshot()
    {
        //Setting a square resolution
        visibleObjects = GetVisibleObjects();

        // The aspect is forced to 1 so the square 500x500 render is not stretched; the saved ratio
        // is put back afterwards so the live view keeps its own shape.
        float ratio = cameraVeiw.aspect;
        cameraVeiw.aspect = 1.0f;

        // A new render texture is made on every photo and destroyed once it has been read.
        RenderTexture rt = new RenderTexture(500, 500, 16);

        // The camera renders into the texture only while targetTexture is set; it is cleared below
        // so the camera draws to the screen again.
        cameraVeiw.targetTexture = rt;
        cameraVeiw.Render();

        Texture2D texture = ToTexture2D(rt);
        screenshotViewer.AddScreenshot(texture, true);
        PhotoLoadingManager.Instance.AddTexture(texture);

        // Save to disk
        WriteToDisk(texture);


        cameraVeiw.aspect = ratio;
        cameraVeiw.targetTexture = null;
        Destroy(rt);
    }

    /// <summary>
    /// Read Pixels from a render texture and save to a texture 2d file
    /// </summary>
    /// <param name="renTex"></param>
    /// <returns></returns>
    Texture2D ToTexture2D(RenderTexture renTex)
    {
        // ReadPixels reads from the active render texture, so it must be set first and reset to
        // null afterwards.
        RenderTexture.active = renTex;
        Texture2D texture = new Texture2D(renTex.width, renTex.height);
        texture.ReadPixels(new Rect(0, 0, renTex.width, renTex.height), 0, 0);
        texture.Apply();
        RenderTexture.active = null;

        return texture;
    }

    /// <summary>
    /// Save a texture as a png to disk
    /// </summary>
    /// <param name="texture"></param>
    void WriteToDisk(Texture2D texture)
    {
        byte[] bytes = texture.EncodeToPNG();
        // The counter starts at 1 and is stored in PlayerPrefs, so file names run 1.png, 2.png and
        // so on across sessions; deleting files does not reset it.
        int index = PlayerPrefs.GetInt("ScreenshotCount", 1);
        string dirPath = string.Format("{0}/screenshots", Application.persistentDataPath);

        if (!System.IO.Directory.Exists(dirPath))
        {
            System.IO.Directory.CreateDirectory(dirPath);
        }

        string path = string.Format("{0}/screenshots/{1}.png", Application.persistentDataPath, index);
        Debug.Log(path);

        // The counter is bumped before the write, so a failed write still uses up that number.
        index++;
        PlayerPrefs.SetInt("ScreenshotCount", index);

        System.IO.File.WriteAllBytes(path, bytes);
    }
    #endregion

    IEnumerator TakeScreenshot()
    {
        string timeStamp = System.DateTime.Now.ToString("dd-mm-yyyy-hh-mm-ss");
        string fileName = "Screenshot" + timeStamp + ".png";

        // Should take a screenshot at the end of the frame so disabling the UI will stop it in the screenshot
        cameraUI.enabled = false;
        yield return new WaitForEndOfFrame();
        
        // Temp texture to read into, may need to change for different res screenshots
        Texture2D texture = new Texture2D(500, 500);
        texture.ReadPixels(new Rect(0, 0, cameraVeiw.pixelWidth, cameraVeiw.pixelHeight), 0, 0);
        texture.Apply();
        cameraUI.enabled = true;

        // View the image once taken
        screenshotViewer.AddScreenshot(texture, true);
    }
    #region Object Evaluation
    public void AddObject(ObjectTag obj)
    {
        taggedObjects.Add(obj);
    }

    /// <summary>
    /// Evaluate the visibility of every tagged object within the scene
    /// Take into account the camera's position, rotation and raycasting
    /// </summary>
    /// <returns>List of objects tags that are within the camera FOV</returns>
    public List<ObjectTag> GetVisibleObjects()
    {
        List<ObjectTag> objects = new List<ObjectTag>();

        for (int i = 0; i < taggedObjects.Count; i++)
        {
            // Perform an aggregated check to determine visibility
            if (taggedObjects[i].gameObject.activeInHierarchy 
             && taggedObjects[i].Renderer.isVisible 
             && AngleCheck(taggedObjects[i].transform, 45f)
             && CanISeeObject(taggedObjects[i].transform))
            {
                objects.Add(taggedObjects[i]);
            }
        }
       return objects;
    }

    /// <summary>
    /// Check if we can see another object with a straight raycast
    /// </summary>
    /// <param name="other">The object we're testing</param>
    /// <returns>true if raycast hits the target, false otherwise.</returns>
    bool CanISeeObject(Transform other)
    {
        // The ray starts at this object and must hit the target's own collider first; anything in
        // between, or a collider on a child, counts as not seen.
        Ray ray = new Ray(this.transform.position, (other.position - this.transform.position).normalized);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit))
        {
            return hit.transform == other;
        }

        return false;
    }

    /// <summary>
    /// Check if another object falls within the camera view using the concept of dot products
    /// and inverse cosine for converting to an angle
    /// </summary>
    /// <param name="other">The object we are testing</param>
    /// <param name="limit">The FOV limit</param>
    /// <returns>True if the objetc falls with the FOV, otherwise false</returns>
    bool AngleCheck(Transform other, float limit)
    {
        Vector3 toVector = (other.position - this.transform.position).normalized;

        // Angle between forward and the direction to the target, in degrees from 0 to 180; with
        // limit 45 this is a 90-degree cone.
        float angle = Vector3.Angle(this.transform.forward, toVector);

        return angle < limit;
    }
    #endregion
}
