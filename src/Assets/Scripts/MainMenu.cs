/*
 * Main menu buttons: start play by loading the Banyoles scene, or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class MainMenu : MonoBehaviour
{
    
    public void PlayGame()
    {
    
        SceneManager.LoadScene("BanyolesScene");
    }

    
    public void QuitGame()
    {
        Application.Quit();
    }


}
