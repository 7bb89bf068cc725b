using UnityEngine;
using System.Collections.Generic;

public class FireMissile : MonoBehaviour
{
    public static bool MultiMissileAbility = false;

    public GameObject MissilePrefab;
    public GameObject MissileExplosionPrefab;

    public AudioClip MissileLaunchSound;

    public TextMesh MissileCountIndicator;

    AudioSource sound;

    public bool ReadyToFire;

    private Vector2 position;

    private Vector2 mouseLocation;
    public float LaunchPower = 100;
    private GameObject missileClone;
    public int MissileCount = 10;

    List<GameObject> missileObjects;
    List<Vector2> missileObjectPositions;

    void Start()
    {
        MissileCountIndicator.text = MissileCount.ToString();
        sound = GetComponent<AudioSource>();

        missileObjects = new List<GameObject>();
        missileObjectPositions = new List<Vector2>();

        // Launch point uses the station's x at a fixed height, not its actual y.
        position = new Vector2(transform.position.x, -2.8f);
        ReadyToFire = true;


        // Static flag shared by all stations; each station's Start clears it again.
        MultiMissileAbility = false;
        // The upgrade level overrides the inspector's MissileCount.
        MissileCount = transform.GetComponent<MissileStationStats>().MissileUpgradeLevel;
    }

    public void Fire()
    {
        //Stops the missile stations from continuously firing missiles.
        if (!MultiMissileAbility)
        {
            // With multi-missile enabled, ReadyToFire stays true, so the station can fire again
            // before the current missile explodes.
            ReadyToFire = false;
        }

        //Gets the position of the player taps on the screen.
        if (Input.touchCount > 0)
        {
            mouseLocation = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
        }
        else
        {
            mouseLocation = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }

        //Spawns a new missile to be launched(fired). 
        missileClone = Instantiate(MissilePrefab, position, Quaternion.identity) as GameObject;
        missileClone.transform.parent = transform;

        //Calculates the rotation of the missile.
        Vector2 dir = (mouseLocation - position).normalized;
        // Angle from the +x axis; the -90 below assumes the sprite points up.
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

        //Applies the rotation and the force applied to the missile.
        missileClone.transform.rotation = Quaternion.Euler(0, 0, angle - 90);


        //Missile movement
        missileClone.rigidbody2D.AddForce(dir * LaunchPower); 

        //Subtract a missile from the pool.
        MissileCount--;

        //Adds the locations that new missiles are headed towards.
        missileObjectPositions.Add(mouseLocation);
        // The two lists are kept index-aligned; a missile and its target share an index.
        missileObjects.Add(missileClone);

        sound.PlayOneShot(MissileLaunchSound);
    }

    void Update()
    {



        //Destroys all missiles once they reach their target position.
        for (int i = 0; i < missileObjects.Count; i++)
        {
            for (int j = 0; j < missileObjectPositions.Count; j++)
            {
                // Compares index i only, so the inner loop adds no other checks. A missile that
                // misses the 0.5 radius is never removed.
                if ((Vector2.Distance(missileObjects[i].transform.position, missileObjectPositions[i]) < .5f))
                {

                    //***EXPLOSION STUFF HERE***
                    Instantiate(MissileExplosionPrefab, missileObjects[i].transform.position, Quaternion.identity);
                    // Re-arms the station once a missile has detonated.
                    ReadyToFire = true;

                    Destroy(missileObjects[i]);
                    missileObjects.Remove(missileObjects[i]);
                    missileObjectPositions.Remove(missileObjectPositions[i]);
                    // Steps back after the removal so the next missile is not skipped.
                    i--;
                    break;
                }
            }
        }

        //Updates the missile count near the current missile station.
        MissileCountIndicator.text = MissileCount.ToString();


    }
}
