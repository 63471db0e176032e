/*
 * Runs the tutorial steps in order from the stored progress index, showing each step's description
 * in an animated popup while the step's coroutine waits for the player. After the last step it
 * subscribes to unlock events. The first bird unlock gets a tutorial message once and later
 * unlocks get a standard message. The first photo of an object with lock IDs gets a two-part rare
 * bird popup. Shown flags go into save data so these one-time messages are not repeated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
    private const string IDLE = "Idle";
    private const string POPUP = "Popup";
    private const string POPDOWN = "Popdown";

    [SerializeField]
    private Text m_tutorialText = default;

    [SerializeField]
    private Animator m_animator = default;

    [SerializeField]
    private TutorialStep[] m_tutorialSteps = default;

    [SerializeField]
    private float m_time = 3.0f;

    [SerializeField]
    private string m_tutorialNewBirdMessage = string.Empty;

    [SerializeField]
    private string m_normalNewBirdMessage = string.Empty;

    [SerializeField]
    private string m_rareBirdMessage = string.Empty;

    [SerializeField]
    private string m_continuePhotoMessage = string.Empty;

    void Start()
    {
        StartCoroutine(TutorialEnum());
    }

    private IEnumerator TutorialEnum()
    {
        WaitForSeconds waitForSeconds = new WaitForSeconds(m_time);
        // Starts at the stored index, so steps before the last checkpoint are skipped on a later
        // run.
        for (int i = GameSaveManager.Instance.SaveData.TutorialStepsComplete; i < m_tutorialSteps.Length; i++)
        {
            // Only checkpoint steps record progress, and each records its own index, so resuming
            // starts at the last checkpoint reached and runs that step again.
            if (m_tutorialSteps[i].SaveStep)
            {
                GameSaveManager.Instance.SaveData.TutorialStepsComplete = i;
            }

            if (m_tutorialSteps[i].ShowStep())
            {
                m_tutorialText.text = m_tutorialSteps[i].Description;
                m_animator.SetTrigger(POPUP);
            }

            yield return m_tutorialSteps[i].DoStep();

            // ShowStep is asked again so the popdown pairs with the earlier popup.
            if (m_tutorialSteps[i].ShowStep())
            {
                m_animator.SetTrigger(POPDOWN);
            }

            // Current step says we should back up one
            if (m_tutorialSteps[i].StepBack())
            {
                // Minus two because the loop adds one: at i = 3 this becomes 1, then 2, so step 2
                // runs again.
                i -= 2;
            }

            // Pauses m_time seconds between steps, also after a step back.
            yield return waitForSeconds;
        }

        // Marks every step done so a later run skips the loop.
        GameSaveManager.Instance.SaveData.TutorialStepsComplete = m_tutorialSteps.Length;

        if (!GameSaveManager.Instance.SaveData.TutorialBirdUnlockedShown)
        {
            // Add our new bird message in
            UnlockManager.Instance.BirdUnlocked += TutorialBirdUnlocked;
        }
        else
        {
            // Use our standard message
            UnlockManager.Instance.BirdUnlocked += StandardBirdUnlocked;
        }

        if (!GameSaveManager.Instance.SaveData.RareBirdShown)
        {
            // Show info about rare birds
            UnlockManager.Instance.ObjectPhotographed += ObjectPhotographed;
        }
    }

    private void TutorialBirdUnlocked()
    {
        StartCoroutine(ShowUnlockedMessage(m_tutorialNewBirdMessage));

        UnlockManager.Instance.BirdUnlocked -= TutorialBirdUnlocked;
        // Swapping handlers means only the first unlock gets the tutorial message.
        UnlockManager.Instance.BirdUnlocked += StandardBirdUnlocked;
        GameSaveManager.Instance.SaveData.TutorialBirdUnlockedShown = true;
    }


    private void StandardBirdUnlocked()
    {
        StartCoroutine(ShowUnlockedMessage(m_normalNewBirdMessage));
    }

    private IEnumerator ShowUnlockedMessage(string message)
    {
        m_tutorialText.text = message;
        m_animator.SetTrigger(POPUP);

        yield return new WaitForSeconds(m_time);

        m_animator.SetTrigger(POPDOWN);
    }

    private void ObjectPhotographed(PhotographableObject po)
    {
        // Only objects with lock IDs count as rare here; other objects leave the handler
        // subscribed.
        if (po.LockIDs.Length > 0)
        {
            UnlockManager.Instance.ObjectPhotographed -= ObjectPhotographed;
            StartCoroutine(ShowRareBirdPopup());
            GameSaveManager.Instance.SaveData.RareBirdShown = true;
        }
    }

    private IEnumerator ShowRareBirdPopup()
    {
        // One wait object is reused for the three m_time pauses: show, hide, then show the
        // follow-up message.
        WaitForSeconds waitForSeconds = new WaitForSeconds(m_time);
        m_tutorialText.text = m_rareBirdMessage;
        m_animator.SetTrigger(POPUP);
        yield return waitForSeconds;
        m_animator.SetTrigger(POPDOWN);
        yield return waitForSeconds;
        m_tutorialText.text = m_continuePhotoMessage;
        m_animator.SetTrigger(POPUP);
        yield return waitForSeconds;
        m_animator.SetTrigger(POPDOWN);
    }
}
