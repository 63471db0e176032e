using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes behind the loading transition
/// </summary>
public class AsyncLoadingManager : MonoBehaviour
{
    public static AsyncLoadingManager Instance = null;

    /// <summary>
    /// Kept here rather than read from LoadingTransitionEffects.Instance, which a reloaded scene's
    /// duplicate overwrites before it is destroyed
    /// </summary>
    [SerializeField]
    private LoadingTransitionEffects m_loadingTransition = default;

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
    }

    /// <summary>
    /// Replace loads the scene alone, otherwise it is loaded over the current ones
    /// </summary>
    public void LoadScene(string sceneName, bool replace)
    {
        StartCoroutine(LoadSceneRoutine(sceneName, replace));
    }

    public void UnloadScene(string sceneName)
    {
        SceneManager.UnloadSceneAsync(sceneName);
    }

    private IEnumerator LoadSceneRoutine(string sceneName, bool replace)
    {
        yield return m_loadingTransition.TransitionIn();
        yield return SceneManager.LoadSceneAsync(sceneName, replace ? LoadSceneMode.Single : LoadSceneMode.Additive);
        yield return m_loadingTransition.TransitionOut();
    }
}
