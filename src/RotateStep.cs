/*
 * Tutorial step that ends once the player has moved the mouse enough on both axes, then waits out
 * the minimum display time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class RotateStep : TutorialStep
{
    public float m_xThreshold = 2.0f;
    public float m_yThreshold = 2.0f;

    public override IEnumerator DoStep()
	{
        SetTimestamp();

        float xMovement = 0;
        float yMovement = 0;
        while (xMovement < m_xThreshold || yMovement < m_yThreshold)
        {
            // Absolute values are summed, so back-and-forth movement counts; at 0.5 per frame on
            // X, the default 2.0 takes four frames.
            xMovement += Mathf.Abs(CrossPlatformInputManager.GetAxis("Mouse X"));
            yMovement += Mathf.Abs(CrossPlatformInputManager.GetAxis("Mouse Y"));
            yield return null;
        }

        yield return WaitForTimestamp();
    }
}
