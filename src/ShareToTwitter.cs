/*
 * Starts sharing the photo open in the photo viewer. It picks a random message from the configured
 * strings and opens the share preview, logging in first when there is no Twitter session.
 */
using UnityEngine;

public class ShareToTwitter : MonoBehaviour
{
    private const string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";
    private const string TWEET_LANGUAGE = "en";
    private const string TWEET_URL = "https://studio.example/toripon";
    private const string UploadMediaURL = "https://upload.twitter.com/1.1/media/upload.json";
    private const string PostTweetURL = "https://api.twitter.com/1.1/statuses/update.json";

    [SerializeField]
    private PhotoViewer m_photoViewer = default;

    [SerializeField]
    private SharePreview m_sharePreview = default;

    [Header("Strings")]
    [SerializeField]
    private string[] m_strings = default;

    public void Share()
    {
        // Random.Range with ints excludes the upper bound, so any index from 0 to Length - 1 can
        // be picked.
        string message = m_strings[UnityEngine.Random.Range(0, m_strings.Length)];
        if (EventHandler.Instance.IsAuthorised)
        {
            LaunchSharePreview(message);
        }
        else
        {
            // Subscribes before starting login so the result is caught; OnLoginComplete removes
            // itself after one call, whether or not the login succeeded.
            EventHandler.Instance.LoginComplete += OnLoginComplete;
            EventHandler.Instance.BeginAuthFlow();
        }
    }

    private void OnLoginComplete(bool success)
    {
        // A fresh message is picked here, because the one chosen in Share is not kept.
        string message = m_strings[UnityEngine.Random.Range(0, m_strings.Length)];
        if (success)
        {
            LaunchSharePreview(message);
        }

        EventHandler.Instance.LoginComplete -= OnLoginComplete;
    }

    public void LaunchSharePreview(string textToDisplay)
    {
        m_photoViewer.ClosePopup(false);
        m_sharePreview.OpenPopup(m_photoViewer.Index, textToDisplay);
    }
}
