/*
 * Runs a play session. Start places the player on a random road segment, starts the fade in and
 * schedules two repeating jobs. Every second LookPlayersNearRoads rebuilds the list of segments 50
 * to 150 units from the player. Every spawnRate seconds CheckSpawnEnemies puts a random enemy
 * prefab on one of those segments while the spawn count is below maxEnemies. playerDead cancels
 * both jobs and freezes every Enemy-tagged object, and RestartGamePlay destroys those enemies and
 * the player.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;

public class GameControllerScript : MonoBehaviour
{

    public GameObject personatge;
    public GameObject enemy1;
    public GameObject enemy2;
    public GameObject enemy3;
    public GameObject enemy4;

    GameObject player;

    /// <summary>
    /// Shared by the two repeating jobs, and replaced as a whole each second.
    /// </summary>
    List<Collider> spawnableRoads;
	
	public float maxEnemies = 5;
    /// <summary>
    /// Counts spawns made, not living enemies. Nothing in this class lowers it, so this component
    /// spawns at most maxEnemies.
    /// </summary>
    int currentEnemies;
    public float spawnRate = 10.0f;

    public GameObject fadeOutPanel;
    // Start is called before the first frame update
    public void Start()
    {
        spawnableRoads = new List<Collider>();
        SpawnPlayer();

        // InvokeRepeating finds the methods by name, so renaming either method requires changing
        // these strings.
        InvokeRepeating("LookPlayersNearRoads", 1.0f, 1.0f);
        InvokeRepeating("CheckSpawnEnemies", spawnRate,spawnRate);

        fadeOutPanel.GetComponent<FadeOut>().FadeIn();
        
    }


    void SpawnPlayer()
    {
        GameObject[] segments;
        segments = GameObject.FindGameObjectsWithTag("Segment");
        // Needs at least one Segment-tagged object. With none, Next(0,0) returns 0 and indexing
        // the empty array throws.
        int randomInt = new System.Random().Next(0, segments.Length);
        Vector3 randomSegmentPosition = segments[randomInt].transform.position;
        randomSegmentPosition.y += 2;

        player = Instantiate(personatge, randomSegmentPosition, Quaternion.identity);

        player.layer = 6;
        // The Player tag is what EnemyController and CanviarMapaMenu look up with FindWithTag.
        player.tag = "Player";

    }


    void LookPlayersNearRoads()
    {
        Vector3 pos = player.transform.position;
        // Segments inside the inner 50-unit sphere are later removed from the 150-unit set,
        // leaving a ring around the player.
        Collider[] colsInReach = Physics.OverlapSphere(pos, 150);
        Collider[] colsTooClose = Physics.OverlapSphere(pos, 50);
        List<Collider> roadsInReach = new List<Collider>();
        List<Collider> roadsTooClose = new List<Collider>();
        


        for (int i = 0; i < colsInReach.Length; i++)
        {
            if (colsInReach[i].gameObject.tag == "Segment")
            {
                
                roadsInReach.Add(colsInReach[i]);
            }
        }

        for (int i = 0; i < colsTooClose.Length; i++)
        {
            if (colsTooClose[i].gameObject.tag == "Segment")
            {
                roadsTooClose.Add(colsTooClose[i]);
            }
        }


        // Except compares Collider references and also drops duplicates. For example, 8 segments
        // within 150 units and 3 within 50 leave 5 spawnable.
        spawnableRoads = roadsInReach.Except(roadsTooClose).ToList();

    }

    void CheckSpawnEnemies()
    {
        if (currentEnemies < maxEnemies)
        {
            // Next(0,4) yields 0 to 3, one value per prefab.
            int randomEnemy = new System.Random().Next(0, 4);
            // With an empty list, Next(0,0) gives 0 and ElementAt throws. The catch logs it and no
            // spawn is counted.
            int randomInt = new System.Random().Next(0, spawnableRoads.Count);

            try
            {
            Vector3 spawnableRoadsPosition = spawnableRoads.ElementAt(randomInt).transform.position;
            spawnableRoadsPosition.y += 2;

            switch (randomEnemy)
            {
                case 0:
                    Instantiate(enemy1, spawnableRoadsPosition, Quaternion.identity);
                    enemy1.layer = 7;
                    break;
                case 1:
                    Instantiate(enemy2, spawnableRoadsPosition, Quaternion.identity);
                    enemy2.layer = 7;
                    break;
                case 2:
                    Instantiate(enemy3, spawnableRoadsPosition, Quaternion.identity);
                    enemy3.layer = 7;
                    break;
                case 3:
                    Instantiate(enemy4, spawnableRoadsPosition, Quaternion.identity);
                    enemy4.layer = 7;
                    break;
                default:
                    Debug.Log("No s'ha spawnejat cap enemic");
                    break;
            }
            currentEnemies++;
            }
            catch (Exception e) {
                Debug.Log(e);
            }
            
          
        }

    }

    public void playerDead() {


        // With no arguments, CancelInvoke stops both repeating jobs on this component.
        CancelInvoke();
        GameObject[] enemies;
        enemies = GameObject.FindGameObjectsWithTag("Enemy");
        // The catch wraps the whole loop, so an enemy without EnemyController ends the loop for
        // those after it.
        try
        {
            foreach (GameObject enemy in enemies)
            {
                enemy.GetComponent<EnemyController>().playerDead();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }


    }

    public void RestartGamePlay()
    {
        GameObject[] enemies;
        enemies = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject enemy in enemies)
        {
            Destroy(enemy);
        }

        Destroy(player);

    }

    public void CallFadeOut()
    {
        fadeOutPanel.GetComponent<FadeOut>().FadeOutAnimation();
    }


}
