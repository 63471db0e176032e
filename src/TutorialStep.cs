/*
 * Base for tutorial steps run by the tutorial manager: each step runs a coroutine and can hide its
 * popup or ask to repeat the previous step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class TutorialStep : MonoBehaviour
{
    public bool SaveStep = default;
    public string Description = "Default tutorial description";

    [SerializeField]
    protected float m_minDisplayTime = 5f;

    private float m_timeStamp = default;

    public virtual bool ShowStep()
    {
        return true;
    }

    public abstract IEnumerator DoStep();

    public virtual bool StepBack()
    {
        return false;
    }

    protected void SetTimestamp()
    {
        // Call at the start of DoStep; WaitForTimestamp then holds until m_minDisplayTime unscaled
        // seconds have passed, whatever the time scale.
        m_timeStamp = Time.unscaledTime + m_minDisplayTime;
    }

    protected IEnumerator WaitForTimestamp()
    {
        while (Time.unscaledTime < m_timeStamp)
        {
            yield return null;
        }
    }
}
