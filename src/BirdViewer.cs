/*
 * Shows a popup with the name, sprite and description of one bird from the list given by SetList,
 * hiding the details of locked birds. OpenPopup wraps the index and toggles the previous and next
 * buttons, and ShowNext and ShowPrev reuse it without the enter animation. ClosePopup triggers the
 * exit animation and starts a coroutine that hides the popup 0.2 seconds later. Any ShowBird in
 * the meantime stops that pending coroutine, so a reopened popup stays visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BirdViewer : MonoBehaviour
{
    [Header("Components")]
    [SerializeField] public GameObject lightenater;
    [SerializeField] public GameObject birdPopup;
    [SerializeField] public Animator popupAnimator;

    [Header("Bird Details")]
    [SerializeField] public Text birdName;
    [SerializeField] public Image birdSprite;
    [SerializeField] public Text birdDesc;

    [Header("Buttons")]
    [SerializeField] Button previous;
    [SerializeField] Button next;
    /// <summary>
    /// Handle to the pending hide coroutine, or null when none is running, kept so it can be
    /// stopped.
    /// </summary>
    private IEnumerator disable;
    [SerializeField]
    private int index;

    private List<BirdPageItem> m_itemList;

    public void SetList(List<BirdPageItem> itemList)
    {
        m_itemList = itemList;
    }

    public void OpenPopup(int i, bool animate = true)
    {
        index = i;
        // Out-of-range indexes wrap: with 5 items, -1 becomes 4 and 5 becomes 0. SetList must have
        // been called before this runs.
        if(index < 0)
        {
            index = m_itemList.Count - 1;
        }
        else if(index >= m_itemList.Count)
        {
            index = 0;
        }
        previous.gameObject.SetActive(index > 0);
        next.gameObject.SetActive(index < (m_itemList.Count - 1));

        ShowBird(m_itemList[index].Item, m_itemList[index].Unlocked, animate);
    }

    void ShowBird(BirdPageDatabaseItem item, bool unlocked, bool animate)
    {
        if (unlocked)
        {
            birdSprite.sprite = item.UnlockedSprite;
            birdName.text = item.Name;
            birdDesc.text = item.Description;
        }
        else
        {
            birdSprite.sprite = item.LockedSprite;
            birdName.text = "LOCKED";
            birdDesc.text = "???";
        }

        lightenater.SetActive(true);
        birdPopup.SetActive(true);
        if (animate)
        {
            popupAnimator.SetTrigger("Enter");
        }
        CheckCoroutine();
    }

    public void ClosePopup()
    {
        lightenater.SetActive(false);
        popupAnimator.SetTrigger("Exit");
        CheckCoroutine();
        disable = DisableGameObject();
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

    IEnumerator DisableGameObject()
    {
        // WaitForSeconds counts scaled time, so with a time scale of zero the popup stays active.
        yield return new WaitForSeconds(0.2f);
        birdPopup.SetActive(false);
        lightenater.SetActive(false);
        disable = null;
        yield break;
    }

    public void ShowNext()
    {
        OpenPopup(index + 1, false);
    }

    public void ShowPrev()
    {
        OpenPopup(index - 1, false);
    }
}
