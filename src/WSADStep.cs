/*
 * Tutorial step that ends after W, A and D have each been held on some frame, in any order, then
 * waits out the minimum display time; S is not checked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WSADStep : TutorialStep
{
    public override IEnumerator DoStep()
    {
        SetTimestamp();
        bool w = false;
        bool a = false;
        bool d = false;
        while (!w || !a || !d)
        {
            if (Input.GetKey(KeyCode.W))
            {
                w = true;
            }
            if (Input.GetKey(KeyCode.A))
            {
                a = true;
            }
            if (Input.GetKey(KeyCode.D))
            {
                d = true;
            }
            yield return null;
        }

        yield return WaitForTimestamp();
    }
}
