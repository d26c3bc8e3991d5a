/*
 * Menu button handlers that load one of four map scenes unless it is already the active one, then
 * ask the tagged player to resume movement. Scene names are formed as the map name plus "Scene",
 * which CheckCurrentScene relies on for its comparison.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CanviarMapaMenu : MonoBehaviour
{

    public void CanviarBanyoles()
    {

        if (!CheckCurrentScene("Banyoles"))
        {
            Debug.Log("holaBany");
            SceneManager.LoadScene("BanyolesScene");
            EnablePlayerMovement();
        }

    }
    public void CanviarBreda()
    {
        if (!CheckCurrentScene("Breda"))
        {
            Debug.Log("holaBreda");
            SceneManager.LoadScene("BredaScene");
            EnablePlayerMovement();
        }
      
    }

    public void CanviarUlldecona()
    {
        if (!CheckCurrentScene("Ulldecona"))
        {
            Debug.Log("holaU");
            SceneManager.LoadScene("UlldeconaScene");
        }
       
    }

    public void CanviarVidreres()
    {
        if (!CheckCurrentScene("Vidreres"))
        {
            Debug.Log("holaV");
            SceneManager.LoadScene("VidreresScene");
            EnablePlayerMovement();
        }
            
    }

    private bool CheckCurrentScene(string nameScene)
    {
        // For example, "Breda" is compared with "BredaScene". The match is exact and
        // case-sensitive.
        return SceneManager.GetActiveScene().name.Equals(nameScene + "Scene");
        
    }

    private void EnablePlayerMovement()
    {
       // LoadScene completes on a later frame, so this still finds the player in the scene being
       // left.
       GameObject player = GameObject.FindWithTag("Player");

        // If no object has the Player tag or it lacks the controller, the exception is logged and
        // not rethrown.
        try
        {
            player.GetComponent<MovementAndAnimationPlayerController>().EnableMovement();
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }


    }

    
}
