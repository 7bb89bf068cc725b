using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns meteors from above the screen toward the stations or random ground points, with random
/// timing and force.
/// </summary>
public class MeteorSpawner : MonoBehaviour
{
	public GameObject[] MeteorPrefab;

	public float LaunchPower = 100.0f;

	public float SpawnTimer = 5.0f;

	public int NumberOfMeteors = 10;

	public int MeteorsRemaining;

	public float SpawnTimerModifier = 1.0f;

	public int MeteorCountModifier;

	Vector2 spawnPosition;

	Vector2 targetPosition;

	List<Vector2> targetPositions;

	float[] spawnRangeTimer;

	int initialMeteorCount;

	int prefabIndex = 0;
	//Controls how often meteors can spawn
	float timer = 0.0f;

	// Use this for initialization
	void Start()
	{
		// Next spawn delay range is [SpawnTimer*modifier, SpawnTimer]. With 5 and 0.6 that gives 3
		// to 5 seconds; a modifier of 1 gives a fixed 5.
		spawnRangeTimer = new float[] { SpawnTimer * SpawnTimerModifier,
										SpawnTimer };

		targetPositions = new List<Vector2>();

		initialMeteorCount = NumberOfMeteors + MeteorCountModifier;//Number of Meteors on Map at a time
		NumberOfMeteors = initialMeteorCount; // A restored game's modifier counts from its first wave.
		spawnPosition = transform.position; //Get the location of the spawn point

		prefabIndex = Random.Range (0, MeteorPrefab.Length);  //Pick a random type of meteor

		// Each station's position is added as a target, so stations get hit directly as well.
		foreach(GameObject launcher in GameObject.FindGameObjectsWithTag("MissileStation"))
		{
			targetPositions.Add(launcher.transform.position);
		}
	
		Vector2 stationStart = GameObject.Find("MissileStationLeft").transform.position;
		Vector2 stationEnd = GameObject.Find("MissileStationRight").transform.position;
		// Ground targets lie at a random x between the left and right stations. The y is the
		// negative of pixel height / 100 in integer division, so 1920 px gives -19.
		targetPositions.Add(new Vector2(Random.Range(stationStart.x, stationEnd.x), -(Camera.main.pixelHeight / 100)));

		//Create Meteor Target Locations
		targetPositions.Add(new Vector2(Random.Range(stationStart.x, stationEnd.x), -(Camera.main.pixelHeight / 100)));
		targetPositions.Add(new Vector2(Random.Range(stationStart.x, stationEnd.x), -(Camera.main.pixelHeight / 100)));
		targetPositions.Add(new Vector2(Random.Range(stationStart.x, stationEnd.x), -(Camera.main.pixelHeight / 100)));
		targetPositions.Add(new Vector2(Random.Range(stationStart.x, stationEnd.x), -(Camera.main.pixelHeight / 100)));
		targetPositions.Add(new Vector2(Random.Range(stationStart.x, stationEnd.x), -(Camera.main.pixelHeight / 100)));
		targetPositions.Add(new Vector2(Random.Range(stationStart.x, stationEnd.x), -(Camera.main.pixelHeight / 100)));
		targetPositions.Add(new Vector2(Random.Range(stationStart.x, stationEnd.x), -(Camera.main.pixelHeight / 100)));

	}//END void Start()
	
	/** Spawn a Meteor */
	void Update() {

		timer += Time.deltaTime; //Count time
		// Spawning stops once NumberOfMeteors reaches 0, while MeteorsRemaining tracks meteors
		// still alive.
		if(NumberOfMeteors > 0 && timer > SpawnTimer)//If there are still meteors lefts and timer is greater than spawn timer
		{
			SpawnMeteor (LaunchPower);//Spawn meteor with given launch power
		}
	}//END void Update()

	/** Spawns a Meteor. */
	void SpawnMeteor(float launchPower)
	{

		// x is fixed at 1, so all meteors come from one column. y is pixel height / 100 + 3.8, so
		// 1920 px gives 22.8.
		spawnPosition = new Vector2(1, Camera.main.pixelHeight / 100 + 3.8f); //Place spawn off top of top off map
		targetPosition = targetPositions[Random.Range(0, targetPositions.Count)]; //Pick a random target

		GameObject clone = Instantiate(MeteorPrefab[prefabIndex], spawnPosition, 
		                               Quaternion.identity) as GameObject;//Clone the meteor

		Vector2 direction = (targetPosition - spawnPosition).normalized; //Get the direction


		float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg; // Gets the angle
		// Subtracting 90 degrees points the sprite's up axis along the travel direction.
		clone.transform.rotation = Quaternion.Euler (0, 0, angle - 90);

		clone.rigidbody2D.AddForce (direction * LaunchPower); //Spawn with force in the direction

		timer = 0; //reset timer


		NumberOfMeteors--; //decrement available meteors
		MeteorsRemaining++; //Increment the number of meteors that spawned

		prefabIndex = Random.Range(0, MeteorPrefab.Length); //random meteor type

		// The next delay and force are picked after each spawn; Random.Range with ints 100 and 140
		// gives 100 to 139.
		SpawnTimer = Random.Range (spawnRangeTimer[0], spawnRangeTimer[1]); //Random time before next one spawns
		LaunchPower = Random.Range (100, 140);
	}//END void SpawnMeteor()
	

}//END class MeteorSpawner
