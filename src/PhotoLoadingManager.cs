using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps every photo taken, loaded from the screenshots folder at start up and added to as photos
/// are taken. Index 0 is the oldest photo.
/// </summary>
public class PhotoLoadingManager : MonoBehaviour
{
    public static PhotoLoadingManager Instance = null;

    private List<Texture2D> m_textures = new List<Texture2D>();

    void Awake()
    {
        // Only the first instance survives; later copies from reloaded scenes destroy themselves
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);

        LoadImages();
    }

    /// <summary>
    /// Loads N.png in the order of N, so 10.png comes after 9.png
    /// </summary>
    private void LoadImages()
    {
        string folderPath = GetFolderPath();
        // The folder is only made by the first photo
        if (!Directory.Exists(folderPath))
        {
            return;
        }

        IEnumerable<string> paths = Directory.GetFiles(folderPath, "*.png")
            .OrderBy(path => int.Parse(Path.GetFileNameWithoutExtension(path)));
        foreach (string path in paths)
        {
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(File.ReadAllBytes(path));
            m_textures.Add(texture);
        }
    }

    private string GetFolderPath()
    {
        return string.Format("{0}/screenshots", Application.persistentDataPath);
    }

    public void AddTexture(Texture2D texture)
    {
        m_textures.Add(texture);
    }

    public Texture2D GetTexture(int index)
    {
        return m_textures[index];
    }

    public int GetTextureCount()
    {
        return m_textures.Count;
    }

    /// <summary>
    /// Deletes the photo files and forgets the loaded photos
    /// </summary>
    public void DeleteImages()
    {
        string folderPath = GetFolderPath();
        if (Directory.Exists(folderPath))
        {
            foreach (string path in Directory.GetFiles(folderPath, "*.png"))
            {
                File.Delete(path);
            }
        }

        m_textures.Clear();
    }
}
