// Stand-in for Unity's Standard Assets (UnityStandardAssets): a first-person controller that looks with
// the mouse axes and walks with W, A, S and D, and the cross-platform input manager over Input.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name)
        {
            return Input.GetAxis(name);
        }
    }
}

namespace UnityStandardAssets.Characters.FirstPerson
{
    /// <summary>
    /// Turns its object with Mouse X and its camera (m_Camera) with Mouse Y; walks on the ground plane.
    /// </summary>
    public class FirstPersonController : MonoBehaviour
    {
        public Transform m_Camera;
        public float m_WalkSpeed = 5f;
        public float m_LookSensitivity = 2f;
        private float m_yaw;
        private float m_pitch;
        private bool m_blockLooking;

        /// <summary>
        /// Ignores look input for the next frame.
        /// </summary>
        public void BlockLooking()
        {
            m_blockLooking = true;
        }

        private void Update()
        {
            if (!m_blockLooking)
            {
                m_yaw += CrossPlatformInput.CrossPlatformInputManager.GetAxis("Mouse X") * m_LookSensitivity;
                m_pitch = Mathf.Clamp(m_pitch - CrossPlatformInput.CrossPlatformInputManager.GetAxis("Mouse Y") * m_LookSensitivity, -90f, 90f);
            }
            m_blockLooking = false;
            transform.localRotation = Quaternion.Euler(0, m_yaw, 0);
            if (m_Camera != null)
            {
                m_Camera.localRotation = Quaternion.Euler(m_pitch, 0, 0);
            }
            float forward = (Input.GetKey(KeyCode.W) ? 1 : 0) - (Input.GetKey(KeyCode.S) ? 1 : 0);
            float right = (Input.GetKey(KeyCode.D) ? 1 : 0) - (Input.GetKey(KeyCode.A) ? 1 : 0);
            Vector3 move = Quaternion.Euler(0, m_yaw, 0) * new Vector3(right, 0, forward).normalized;
            transform.position += move * (m_WalkSpeed * Time.deltaTime);
        }
    }
}
