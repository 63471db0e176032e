/*
 * Shows one entry of the bird page grid. Its backing sprite, label, text colour and bird sprite
 * depend on whether the save marks the entry's unlock ID as unlocked. BirdPageManager calls Init
 * once per entry with the entry's position. A click passes that position to BirdViewer, which
 * reads Item and Unlocked back to fill its popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BirdPageItem : MonoBehaviour
{
    [SerializeField]
    private Sprite m_lockedBacking;
    [SerializeField]
    private Sprite m_unlockedBacking;
    [SerializeField]
    private Color m_lockedTextColor;
    [SerializeField]
    private Color m_unlockedTextColor;

    [Header("UI")]
    [SerializeField]
    private Text m_text;
    [SerializeField]
    private Image m_backing;
    [SerializeField]
    private Image m_birdImage;

    [SerializeField]
    private BirdViewer m_birdViewer;

    /// <summary>
    /// Position of this entry in the database list; BirdViewer uses it as an index into its own
    /// item list, so it must match the order the manager built.
    /// </summary>
    private int m_index;

    public BirdPageDatabaseItem Item
    {
        get;
        private set;
    }

    public bool Unlocked
    {
        get;
        private set;
    }

    public int Index
    {
        get
        {
            return m_index;
        }
    }

    public void Init(BirdPageDatabaseItem item, int index)
    {
        Item = item;
        m_index = index;
        Evaluate();
    }

    /// <summary>
    /// The unlock state is read here only, when Init runs, and stored in Unlocked; a later change
    /// to the save isn't shown until Init is called again.
    /// </summary>
    void Evaluate()
    {
        Unlocked = GameSaveManager.Instance.BirdPageUnlocked(Item.UnlockID);
        if (Unlocked)
        {
            m_backing.sprite = m_unlockedBacking;
            m_text.text = Item.Name;
            m_text.color = m_unlockedTextColor;
            m_birdImage.sprite = Item.UnlockedSprite;
        }
        else
        {
            m_backing.sprite = m_lockedBacking;
            m_text.text = "LOCKED";
            m_text.color = m_lockedTextColor;
            m_birdImage.sprite = Item.LockedSprite;
        }
	}

    public void OnClick()
    {
        m_birdViewer.OpenPopup(m_index);
    }
}
