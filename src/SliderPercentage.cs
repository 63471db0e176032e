/*
 * Shows a slider value from 0 to 1 as a whole percentage on the Text on this object; 0.456 becomes
 * 46.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderPercentage : MonoBehaviour
{
    private Text textComponent;

    void Start()
    {
        textComponent = GetComponent<Text>();
    }

    public void SetSliderValue(float sliderValue)
    {
        textComponent.text = Mathf.Round(sliderValue * 100).ToString();
    }
}
