/*
 * Tutorial step that ends on Space while the camera view is enabled, or on E, which asks the
 * manager to repeat the previous step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TakePhotoStep : TutorialStep
{
    private bool m_stepback;

    [SerializeField]
    public Camera cameraVeiw = null;
    public override IEnumerator DoStep()
    {
        SetTimestamp();

        bool pressed = false;
        while (!pressed)
        {
            if (Input.GetKeyUp(KeyCode.Space))
            {
                if (cameraVeiw.enabled == true)
                {
                    m_stepback = false;
                    pressed = true;
                }
            }
            // E is checked after Space, so if both are released on the same frame the step back
            // wins.
            if (Input.GetKeyUp(KeyCode.E))
            {
                m_stepback = true;
                pressed = true;
            }
            yield return null;
        }

        yield return WaitForTimestamp();
    }

    public override bool StepBack()
    {
        return m_stepback;
    }
}
