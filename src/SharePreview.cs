/*
 * Shows a photo from PhotoLoadingManager with editable text before sharing it. Share encodes the
 * photo's texture as JPEG and passes it with the input field text to
 * EventHandler.Instance.UploadImage. ShowPopup is subscribed to SendComplete for that upload; it
 * plays the success animation on success and then unsubscribes. Closing plays the exit animation,
 * hides the popup after 0.2 seconds and reopens PhotoViewer at the same index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SharePreview : MonoBehaviour
{
   [Header("Components")]
   [SerializeField] public GameObject lightenater;
   [SerializeField] public GameObject photoPopup;
   [SerializeField] public Animator popupAnimator;
   [SerializeField] public Animator successAnimator;
   [SerializeField] RawImage rawImage;
   [SerializeField] InputField m_inputfield;
   [SerializeField] PhotoViewer m_photoviewer;
   private IEnumerator disable;
   private int index = 0;

   public void OpenPopup(int i, string textToDisplay)
    {
        lightenater.SetActive(true);
        photoPopup.SetActive(true);
        // The success animator is hidden on every open so a result from an earlier share isn't
        // shown.
        successAnimator.gameObject.SetActive(false);
        popupAnimator.SetTrigger("Enter");

        CheckCoroutine();

        index = i;
        ShowImage();
        m_inputfield.text = textToDisplay;
    }

    public void ClosePopup(bool closeLightenator)
    {
        if(closeLightenator)
        {
            lightenater.SetActive(false);
        }
        popupAnimator.SetTrigger("Exit");

        CheckCoroutine();
        disable = DisableGameObject(closeLightenator);
        StartCoroutine(disable);
        // The viewer opens at once while this popup is still animating out; with closeLightenator
        // false, lightenater stays on for it.
        m_photoviewer.OpenPopup(index);
    }

    void CheckCoroutine()
    {
        if (disable != null)
        {
            StopCoroutine(disable);
            disable = null;
        }
    }


    IEnumerator DisableGameObject(bool closeLightenator)
    {
        yield return new WaitForSeconds(0.2f);
        photoPopup.SetActive(false);
        if(closeLightenator)
        {
            lightenater.SetActive(false);
        }
        disable = null;
        yield break;
    }

    private void ShowImage()
    {
        rawImage.texture = PhotoLoadingManager.Instance.GetTexture(index);
    }

    public void Share()
    {
        string messageToPost = m_inputfield.text;
        ShareViaTwity(messageToPost);
    }

    private void ShareViaTwity(string textToDisplay)
    {
        // Subscribing before UploadImage is called means a completion raised during that call is
        // still received.
        EventHandler.Instance.SendComplete += ShowPopup;
        byte[] dataPict = PhotoLoadingManager.Instance.GetTexture(index).EncodeToJPG();
        EventHandler.Instance.UploadImage(dataPict, textToDisplay);
    }

    void ShowPopup(bool success)
    {
        if(success)
        {
            successAnimator.gameObject.SetActive(true);
            successAnimator.SetTrigger("Enter");
        }

        EventHandler.Instance.SendComplete -= ShowPopup;
    }
}
