/*
 * Drops care packages from above the screen at one of eight x positions picked in Start between
 * the two missile stations, and grants a random reward through GameManager. Start must run before
 * DropCarePackage, which indexes the list Start fills. A package is destroyed on touching Ground
 * and ignores Explosion contact.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarePackageManager : MonoBehaviour
{
    public GameObject PackagePrefab;
    public int ScoreBonus;

    private List<Vector2> targetPositions;

    void Start()
    {
        targetPositions = new List<Vector2>();

        Vector2 pointALeft = GameObject.Find("MissileStationLeft").transform.position;
        Vector2 pointARight = GameObject.Find("MissileStationRight").transform.position;

        // pixelHeight is an int, so the division truncates: 480 pixels gives 4 and a y of -4;
        // DropCarePackage uses only the x.
        targetPositions.Add(new Vector2(Random.Range(pointALeft.x, pointARight.x), -(Camera.main.pixelHeight / 100)));
        targetPositions.Add(new Vector2(Random.Range(pointALeft.x, pointARight.x), -(Camera.main.pixelHeight / 100)));
        targetPositions.Add(new Vector2(Random.Range(pointALeft.x, pointARight.x), -(Camera.main.pixelHeight / 100)));
        targetPositions.Add(new Vector2(Random.Range(pointALeft.x, pointARight.x), -(Camera.main.pixelHeight / 100)));
        targetPositions.Add(new Vector2(Random.Range(pointALeft.x, pointARight.x), -(Camera.main.pixelHeight / 100)));
        targetPositions.Add(new Vector2(Random.Range(pointALeft.x, pointARight.x), -(Camera.main.pixelHeight / 100)));
        targetPositions.Add(new Vector2(Random.Range(pointALeft.x, pointARight.x), -(Camera.main.pixelHeight / 100)));
        targetPositions.Add(new Vector2(Random.Range(pointALeft.x, pointARight.x), -(Camera.main.pixelHeight / 100)));
    }

    void LateUpdate()
    {

    }

    public void DropCarePackage()
    {
        // Integer Random.Range excludes the upper bound, so the index runs 0 to 7; with 480 pixels
        // the spawn y is 4 + 3.8 = 7.8.
        Vector2 spawnPosition = new Vector2(targetPositions[Random.Range(0, targetPositions.Count)].x, (Camera.main.pixelHeight / 100) + 3.8f);
        Instantiate(PackagePrefab, spawnPosition, Quaternion.identity);
    }

    public void GiveBonus()
    {
        // Yields 0 or 1, since the integer upper bound is exclusive.
        int RandomAbility = Random.Range(0, 2);

        switch (RandomAbility)
        {
            case 0:
                Debug.Log("Score bonus!");
                GameObject g = GameObject.FindGameObjectWithTag("GameManager");
                g.GetComponent<GameManager>().Score += ScoreBonus;
                break;
            case 1:
                Debug.Log("Score Modifier!");
                GameObject z = GameObject.FindGameObjectWithTag("GameManager");
                // Overwrites any earlier modifier with a value from 1 to 4.
                z.GetComponent<GameManager>().ScoreModifier = Random.Range(1, 5);
                break;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("Explosion Trigger");

        if (other.gameObject.tag == "Explosion")
        {
            return;
        }
        else if (other.gameObject.tag == "Ground")
        {           
            Destroy(this.gameObject);
        }
    }
}
