/*
 * Tutorial step that ends after left Control is held on any frame, even briefly, then waits out
 * the minimum display time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrouchStep : TutorialStep
{
    public override IEnumerator DoStep()
    {
        SetTimestamp();
        bool ctrl = false;
        while (!ctrl)
        {
            if (Input.GetKey(KeyCode.LeftControl))
            {
                ctrl = true;
            }
            yield return null;
        }

        yield return WaitForTimestamp();
    }
}
