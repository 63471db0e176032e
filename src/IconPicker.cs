/*
 * Lets the player step through the available icons from IconDatabase, meaning those with no lock
 * ID or whose lock ID is in the save's unlock list. The list is rebuilt on enable and by
 * SetDefaultIcon. index points into this filtered list, while Index returns the matching position
 * in the full database.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class IconPicker : MonoBehaviour
{
    public Image iconDisplay;
    public Button nextIcon;
    public Button prevIcon;
    /// <summary>
    /// Position in m_validItems, not in the database.
    /// </summary>
    private int index = 0;

    public struct ValidItems
    {
        public IconDatabase.IconData Icon;
        public int index;
    }

    private List<ValidItems> m_validItems;

    public int Index
    {
        get
        {
            return m_validItems[index].index;
        }
    }

    /// <summary>
    /// If currentIndex isn't among the available icons, index and the shown sprite stay as they
    /// were. Example: with database icons 0, 1 and 3 available, currentIndex 3 gives index 2.
    /// </summary>
    public void SetDefaultIcon(int currentIndex)
    {
        RebuildAvaliableList();
        for(int i = 0; i < m_validItems.Count; ++i)
        {
            if(m_validItems[i].index == currentIndex)
            {
                index = i;
                iconDisplay.sprite = m_validItems[index].Icon.Icon;
                break;
            }
        }
    }

    void OnEnable()
    {
        RebuildAvaliableList();
    }

    public void RebuildAvaliableList()
    {
        m_validItems = new List<ValidItems>();

        List<string> unlockIDs = GameSaveManager.Instance.SaveData.UnlockIDs;

        for(int i = 0; i < IconDatabase.Instance.Icons.Length; ++i)
        {
            IconDatabase.IconData icon = IconDatabase.Instance.Icons[i];

            if(string.IsNullOrEmpty(icon.lockId) 
                || unlockIDs.Contains(icon.lockId))
            {
                m_validItems.Add(new ValidItems()
                {
                    Icon = icon, 
                    index = i
                });
            }
        }
    }

    /// <summary>
    /// Stops at the ends instead of wrapping; the sprite only changes when index moves.
    /// </summary>
    public void ButtonNext()
    {
        if (index + 1 < m_validItems.Count)
        {
            index = index + 1;
            iconDisplay.sprite = m_validItems[index].Icon.Icon;
        }
    }

    public void ButtonPrevious()
    {
        if (index - 1 > -1)
        {
            index = index - 1;
            iconDisplay.sprite = m_validItems[index].Icon.Icon;
        }
    }
}
