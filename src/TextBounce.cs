/*
 * Bobs the object up and down around its starting local position on a sine wave in unscaled time;
 * Offset shifts the phase.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextBounce : MonoBehaviour
{
	public float Frequency = 8f;
	public float Magnitude = 1.5f;
	public float Offset;
	private Vector3 m_startPos;

	void Start () 
	{
		m_startPos = transform.localPosition;
	}

	void Update () 
	{
		var sin = Mathf.Sin((Offset + Time.unscaledTime) * Frequency) * Magnitude;
		transform.localPosition = m_startPos + new Vector3(0, sin, 0);
	}
}
