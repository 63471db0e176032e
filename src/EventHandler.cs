/*
 * Persistent singleton that posts an image with a status message to Twitter through the Twity
 * client. UploadImage stores the bytes and text, then either uploads at once or runs the login
 * chain. That chain gets a bearer token and a request token, then either restores tokens from save
 * data or opens the browser authorize page and waits for a PIN typed by the player. The upload is
 * two requests: a media upload, then a status update carrying the returned media id. Each stage
 * reports through a callback that drives the overlay and raises the LoginComplete and SendComplete
 * events.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

using System;
using System.Collections.Generic;
using System.Collections;
using System.Security.Cryptography;
using System.Text;

using Twity;
using Twity.DataModels.Core;
using Twity.DataModels;
using Twity.Helpers;



public class EventHandler : MonoBehaviour
{
    /// <summary>
    /// Raised with false on any login failure, and with true once tokens are in place, whether they
    /// were restored from save data or came from a PIN.
    /// </summary>
    public Action<bool> LoginComplete;
    /// <summary>
    /// Raised once per upload that reaches the network, after the media or status request ends; it
    /// is not raised when DoUpload returns early or when login fails.
    /// </summary>
    public Action<bool> SendComplete;   // (bool)success

    private static EventHandler m_instance = null;
    private bool m_isAuthorised = false;
    public bool IsAuthorised
    {
        get { return m_isAuthorised; }
    }
    /// <summary>
    /// Image waiting to be posted; it is kept through the whole login flow so DoUpload can send it
    /// once authorised, and it is cleared after either outcome.
    /// </summary>
    private byte[] m_bytes = null;

    [SerializeField]
    private InputField m_inputfield = default;

    [SerializeField]
    private TwitterOverlayManager m_overlay = default;

    private string API_KEY = "YOUR_API_KEY";
    private string API_SECRET_KEY = "YOUR_API_SECRET_KEY";

    private string ACCESS_TOKEN = "YOUR_ACCESS_TOKEN";
    private string ACCESS_TOKEN_SECRET = "YOUR_ACCESS_TOKEN_SECRET";

    /// <summary>
    /// Status text paired with m_bytes; an empty value makes DoUpload skip, so a login started
    /// without an image posts nothing.
    /// </summary>
    string m_messageText = string.Empty;

    public static EventHandler Instance
    {
        get
        {
            return m_instance;
        }
    }

    void Awake()
    {
        // A later copy destroys itself, so Instance stays the first object, which
        // DontDestroyOnLoad keeps across scene loads.
        if (m_instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        m_instance = this;
        DontDestroyOnLoad(this.gameObject);
        m_overlay.Init();
    }

    public void BeginAuthFlow()
    {
        Oauth.consumerKey = API_KEY;
        Oauth.consumerSecret = API_SECRET_KEY;

        StartCoroutine(Client.GetOauth2BearerToken(LoginCallback));
    }

    void LoginCallback(bool success)
    {
        Debug.Log("Twitter log in result = " + success);

        if (success)
        {
            StartCoroutine(Client.GenerateRequestToken(AuthenticationCallback, string.Empty));
        }
        else
        {
            m_overlay.ShowErrorGeneric();
            LoginComplete?.Invoke(false);
        }
    }

    void AuthenticationCallback(bool success)
    {
        Debug.Log("AuthenticationCallback = " + success);
        if (success)
        {
            // A saved access token skips the browser and PIN. RevokeAccess stores empty arrays, so
            // after a revoke the Length check fails and the PIN path runs again.
            if (GameSaveManager.Instance.SaveData.at != null && 
                GameSaveManager.Instance.SaveData.at.Length >= 1)
            {
                Oauth.accessToken = DecryptString(GameSaveManager.Instance.SaveData.at);
                Oauth.accessTokenSecret = DecryptString(GameSaveManager.Instance.SaveData.ats);
                Client.screenName = DecryptString(GameSaveManager.Instance.SaveData.dn);
                m_isAuthorised = true;
                DoUpload();
                // Let the overlay close we are just waiting on the upload to complete
                m_overlay.Close();
                LoginComplete?.Invoke(true);
            }
            else
            {
                // Opens the authorize page in the browser and shows the window where the player
                // enters the PIN that SubmitPin sends.
                Application.OpenURL(Oauth.authorizeURL);
                m_overlay.ShowCode();
            }
        }
        else
        {
            m_overlay.ShowErrorGeneric();
            LoginComplete?.Invoke(false);
        }
    }

    public void SubmitPin()
    {
        StartCoroutine(Client.GenerateAccessToken(m_inputfield.text, PinCallback));
    }

    void PinCallback(bool success)
    {
        Debug.Log("Twitter pin submission result = " + success);

        if (success)
        {
            m_isAuthorised = true;
            DoUpload();
            m_overlay.Close();
            LoginComplete?.Invoke(true);
            // Tokens and screen name are stored as bytes so that AuthenticationCallback can
            // restore them next session without a PIN.
            GameSaveManager.Instance.SaveData.at = EncryptString(Oauth.accessToken);
            GameSaveManager.Instance.SaveData.ats = EncryptString(Oauth.accessTokenSecret);
            GameSaveManager.Instance.SaveData.dn = EncryptString(Client.screenName);
            GameSaveManager.Instance.Save(false);
        }
        else
        {
            m_overlay.ShowErrorGeneric();
            LoginComplete?.Invoke(false);
        }
    }

    IEnumerator Authorise()
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        UnityWebRequest request = UnityWebRequest.Get(Oauth.authorizeURL);
        request.SetRequestHeader("ContentType", "application/x-www-form-urlencoded");
        yield return request.SendWebRequest();
        if (request.isNetworkError)
            AuthCallback(false, JsonHelper.ArrayToObject(request.error));
        else
            if (request.responseCode == 200 || request.responseCode == 201)
            AuthCallback(true, JsonHelper.ArrayToObject(request.downloadHandler.text));
        else
            AuthCallback(false, JsonHelper.ArrayToObject(request.downloadHandler.text));
    }

    void AuthCallback(bool success, string response)
    {
        if (success)
        {
            Debug.Log(response);
        }
        else
        {
            Debug.Log(response);
        }
    }

    /// <summary>
    /// Entry point for posting: the payload is stored first so that whichever path succeeds can
    /// send it.
    /// </summary>
    public void UploadImage(byte[] bytes, string message)
    {
        m_messageText = message;
        m_bytes = bytes;
        if (!m_isAuthorised)
        {
            BeginAuthFlow();
        }
        else
        {
            DoUpload();
        }
    }

    void DoUpload()
    {
        if (string.IsNullOrEmpty(m_messageText) || m_bytes == null)
        {
            return;
        }

        string imageData = Convert.ToBase64String(m_bytes);
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("media_data", imageData);
        // Shows only the input blocker; MediaUploadCallback or StatusUpdateCallback closes the
        // overlay when the chain ends.
        m_overlay.BlockInput();
        StartCoroutine(Client.Post("media/upload", dict, MediaUploadCallback));
    }

    void MediaUploadCallback(bool success, string responce)
    {
        if (success)
        {
            Debug.Log("media upload successful");
            // The media id from this response links the uploaded image to the status posted next.
            UploadMedia uploadImageData = JsonUtility.FromJson<UploadMedia>(responce);
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("media_ids", uploadImageData.media_id.ToString());
            dict.Add("status", m_messageText);
            StartCoroutine(Client.Post("statuses/update", dict, StatusUpdateCallback));
        }
        else
        {
            Debug.Log(responce);
            // Clearing the payload stops a later login from posting this image again.
            m_messageText = string.Empty;
            m_bytes = null;
            SendComplete?.Invoke(false);
            m_overlay.Close();
        }
    }

    void StatusUpdateCallback(bool success, string responce)
    {
        m_messageText = string.Empty;
        if (success)
        {
            Debug.Log("StatusUpdateCallback successful");

            Tweet tweet = JsonUtility.FromJson<Tweet>(responce);
        }
        else
        {
            Debug.Log(responce);
        }
        m_messageText = string.Empty;
        m_bytes = null;
        SendComplete?.Invoke(success);
        m_overlay.Close();
    }

    private byte[] EncryptString(string src)
    {
        // Stores the string as UTF-16 bytes; DecryptString applies the reverse conversion.
        return Encoding.Unicode.GetBytes(src);
    }

    private string DecryptString(byte[] src)
    {
        return Encoding.Unicode.GetString(src);
    }

    /// <summary>
    /// Forgets the session and blanks the saved tokens, so the next upload starts the full login
    /// with a new PIN.
    /// </summary>
    public void RevokeAccess()
    {
        m_isAuthorised = false;
        GameSaveManager.Instance.SaveData.at = new byte[0];
        GameSaveManager.Instance.SaveData.ats = new byte[0];
        GameSaveManager.Instance.SaveData.dn = new byte[0];
        GameSaveManager.Instance.Save(false);
    }
}
