/*
 * Sets the label to m_onText for true and m_offText for false, taking a toggle's bool value.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleLabel : MonoBehaviour
{
    [SerializeField]
    private Text m_text;

    [SerializeField]
    private string m_onText = "ON";

    [SerializeField]
    private string m_offText = "OFF";

    public void OnValueChange(bool value)
    {
        m_text.text = value ? m_onText : m_offText;
    }
}
