/*
 * Holds the screen-fade animator and the death-menu actions: play the fade in or out, show the
 * restart message with a free cursor, restart by clearing the gameplay objects and reloading the
 * Banyoles scene, or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class FadeOut : MonoBehaviour
{
    
    public Animator animator;

    public GameObject restartMessage;
    public GameObject gameController;
    public void FadeOutAnimation()
    {
        animator.Play("FadeOut");
        
    }

    public void OpenDeadMenu()
    {
        // The cursor is unlocked so the restart message can be clicked.
        Cursor.lockState = CursorLockMode.None;
        restartMessage.SetActive(true);
    }

    public void RestartGame()
    {
        Debug.Log("Game restart"); 
        // The player and enemies are destroyed before the scene reloads.
        gameController.GetComponent<GameControllerScript>().RestartGamePlay();
        SceneManager.LoadScene("BanyolesScene");
        
        
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void FadeIn()
    {
        animator.Play("FadeIn");
    }
}
