/*
 * Tutorial step that only waits its minimum display time, and shows its popup only when it has a
 * description.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GenericWaitStep : TutorialStep
{
    public override bool ShowStep()
    {
        return string.IsNullOrEmpty(Description) == false;
    }

    public override IEnumerator DoStep()
    {
        SetTimestamp();

        yield return new WaitForSeconds(m_minDisplayTime);

        yield return WaitForTimestamp();
    }
}
