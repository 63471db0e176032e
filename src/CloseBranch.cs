/*
 * Tutorial step that finishes once Q is released and the step's minimum display time has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CloseBranch : TutorialStep
{
    public override IEnumerator DoStep()
    {
        SetTimestamp();

        while (!Input.GetKeyUp(KeyCode.Q))
        {
            yield return null;
        }

        yield return WaitForTimestamp();
    }
}
