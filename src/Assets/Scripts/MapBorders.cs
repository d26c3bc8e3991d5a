/*
 * Trigger volume around the map. When the player leaves it, the cursor is freed, movement is
 * disabled and the first child of this object is activated.
 */
using UnityEngine;

public class MapBorders : MonoBehaviour
{

    private void OnTriggerExit(Collider other)
    {
       
        if (other.CompareTag("Player"))
        {
            other.gameObject.GetComponent<MovementAndAnimationPlayerController>().UnlockCursor();
            other.gameObject.GetComponent<MovementAndAnimationPlayerController>().DisableMovement();
            // GetChild(0) needs this object to have at least one child, or it throws.
            this.transform.GetChild(0).gameObject.SetActive(true);
        }
            
            
    }


   
    
}
