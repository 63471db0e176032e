/*
 * Shows this object only when every listed bird ID is among the saved BirdIDs; with no IDs listed,
 * it stays shown.
 */
using UnityEngine;

public class StickerLocker : MonoBehaviour
{
    [SerializeField]
    private string[] m_lockIDs = default;

    private void Start()
    {
        Evaluate();
    }

    public void Evaluate()
    {
        this.gameObject.SetActive(EvaluateList());
    }

    private bool EvaluateList()
    {
        for (int i = 0; i < m_lockIDs.Length; i++)
        {
            if (!GameSaveManager.Instance.SaveData.BirdIDs.Contains(m_lockIDs[i]))
            {
                // A single missing ID is enough to hide it.
                return false;
            }
        }

        return true;
    }
}
