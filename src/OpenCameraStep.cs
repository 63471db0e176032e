/*
 * Tutorial step that finishes once E is released and the step's minimum display time has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OpenCameraStep : TutorialStep
{
    public override IEnumerator DoStep()
    {
        SetTimestamp();

        while (!Input.GetKeyUp(KeyCode.E))
        {
            yield return null;
        }

        yield return WaitForTimestamp();
    }
}
