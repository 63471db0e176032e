/*
 * Sends the player to the main menu when an object tagged "Player" enters this trigger.
 */
using UnityEngine;

public class Killzone : MonoBehaviour
{
    public PauseMenuManager menuManager;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Debug.Log("You're out of bounds!");
            // Does nothing while the pause menu is already loading another scene.
            menuManager.ExitToMenu();
        }
    }
}
