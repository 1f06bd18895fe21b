/*
 * Loads the main menu scene when the splash animation's end event fires.
 */
using UnityEngine;


class SplashScreenScript : MonoBehaviour
{
    public void OnAnimationEnd()
    {
        Application.LoadLevel("MainMenu");
    }
}
