/*
 * Fades the preloader in through its Animation, and starts the game when OnPreloaderFullyAnimated
 * is called.
 */
using UnityEngine;
using DLC;

public class PreloaderBehavior : MonoBehaviour
{
    public void ShowPreloader()
    {
        GetComponent<Animation>().Play("FadeIn");
    }

    public void OnPreloaderFullyAnimated()
    {
        GameState.StartGame();
    }
}
