/*
 * Runs the delete-save dialog. DeleteConfirmation shows the popup with a question and a confirm
 * button. DeleteGame hides that button, switches to a result message and deletes the save through
 * GameSaveManager. ClosePopup plays the exit animation and hides the popup one second later. The
 * tab toggle is only interactable while Scene_Main isn't loaded.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DeleteSavegame : MonoBehaviour
{
    [SerializeField]
    public GameObject confirmationPopup;
    [SerializeField]
    public GameObject confirmationButton;
    [SerializeField]
    public Text confirmationText;
    [SerializeField]
    public Text closeButtonText;
    [SerializeField]
    public Animator popupAnimation;

    [SerializeField]
    private Toggle m_tabButton;

    void Start()
    {
        Scene scene = SceneManager.GetSceneByName("Scene_Main");
        m_tabButton.interactable = !scene.isLoaded;

        confirmationPopup.SetActive(false);
    }
    public void DeleteConfirmation()
    { 
        confirmationPopup.SetActive(true);
        confirmationButton.SetActive(true);
        confirmationText.text = "ARE YOU SURE YOU WANT TO DELETE YOUR SAVED GAME?";
        closeButtonText.text = "NO"; 
    }

    public void DeleteGame()
    { 
        confirmationButton.SetActive(false);
        confirmationText.text = "YOUR SAVED GAME HAS BEEN DELETED.";
        closeButtonText.text = "OK";
        GameSaveManager.Instance.DeleteSave();
    }


    public void ClosePopup()
    {
        // Started by name, so the coroutine method must keep the name ClosePopupAnimation.
        StartCoroutine("ClosePopupAnimation");
    }

    IEnumerator ClosePopupAnimation()
    {
        popupAnimation.Play("ConfirmationPopup_Exit");
        yield return new WaitForSeconds(1.0f); 

        confirmationPopup.SetActive(false);
        yield return null;
    }
}
