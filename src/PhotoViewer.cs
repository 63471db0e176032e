/*
 * Shows one photo from PhotoLoadingManager in a popup, hiding the previous button at the first
 * photo and the next button at the last. OpenPopup shows the popup, stops any pending hide and
 * loads the texture at the given index. ClosePopup plays the exit animation, and a coroutine
 * deactivates the popup 0.2 seconds later. The closeLightenator flag decides whether lightenater
 * is turned off as well, so a popup opened next can keep it on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PhotoViewer : MonoBehaviour
{
   [Header("Components")]
   [SerializeField] public GameObject lightenater;
   [SerializeField] public GameObject photoPopup;
   [SerializeField] public Animator popupAnimator;
   [SerializeField] RawImage rawImage;

   [Header("Buttons")]
   [SerializeField] Button previous;
   [SerializeField] Button next;
   private IEnumerator disable;
   private int index = 0;

    public int Index
    {
        get
        {
            return index;
        }
    }

   public void OpenPopup(int i)
    {
        lightenater.SetActive(true);
        photoPopup.SetActive(true);
        popupAnimator.SetTrigger("Enter");

        CheckCoroutine();

        index = i;
        ShowImage();
    }

    public void ClosePopup(bool closeLightenator)
    {
        if(closeLightenator)
        {
            lightenater.SetActive(false);
        }
        popupAnimator.SetTrigger("Exit");

        CheckCoroutine();
        // The flag is handed to the coroutine so the delayed hide treats lightenater the same way
        // as the immediate step above.
        disable = DisableGameObject(closeLightenator);
        StartCoroutine(disable);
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
        previous.gameObject.SetActive(index > 0);
        next.gameObject.SetActive(index < PhotoLoadingManager.Instance.GetTextureCount() - 1);
    }

    public void ShowNext()
    {
        // No bounds check here; the buttons hidden at each end are what keep index between 0 and
        // the texture count minus 1.
        ++index;
        ShowImage();
    }

    public void ShowPrev()
    {
        --index;
        ShowImage();
    }
}
