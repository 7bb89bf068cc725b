/*
 * Spawns aliens that move rightward from a fixed point, and adds ScoreBonus to the Score of the
 * GameManager on the object tagged GameManager when an alien is hit by an explosion. That object
 * is looked up by tag on every bonus.
 */
using UnityEngine;

public class AlienManager : MonoBehaviour
{
    public GameObject AlienPrefab;
    public int ScoreBonus;
    public int Speed;

    void Start()
    {
    }

    void LateUpdate()
    {

    }

    public void SpawnAlien()
    {
        GameObject obj;
        Vector2 spawnPosition = new Vector2(-10, 2);
        obj = Instantiate(AlienPrefab, spawnPosition, Quaternion.identity) as GameObject;
        // Force is added once, along +x only; Speed 50 gives (50, 0).
        obj.rigidbody2D.AddForce(new Vector2(1, 0) * Speed);
    }

    public void GiveBonus()
    {
        Debug.Log("Alien Score Bonus!");
        GameObject g = GameObject.FindGameObjectWithTag("GameManager");
        g.GetComponent<GameManager>().Score += ScoreBonus; 
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Explosion")
        {
            Debug.Log("Alien Score Bonus!");
            GameObject g = GameObject.FindGameObjectWithTag("GameManager");
            g.GetComponent<GameManager>().Score += ScoreBonus;
            Destroy(this.gameObject);
            return;
        }
    }
}
