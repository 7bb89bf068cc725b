using UnityEngine;

/// <summary>
/// Holds one station's health, alive state and upgrade levels. Setting an upgrade level also sets
/// health or missile count.
/// </summary>
public class MissileStationStats : MonoBehaviour
{

	//Health of the Station
	public int Health = 10;

	//Boolean is station alive or dead
	public bool Alive = true;

	//Get the explosion prefab
	public ParticleSystem ExplosionPrefab;

	//Get the sound
	AudioSource sound;

	//Clone an explosion
	ParticleSystem clone;

	//Missle station upgrade levels
	int healthUpgradeLevel = 10;
	int missileUpgradeLevel = 10;

	//Used for game save/load
	private void Awake()
	{
		// Loading runs in Awake so saved upgrade levels and alive flags are in place before Start
		// reads them.
		GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameSaveLoad>().LoadGame();
	}
	// Use this for initialization
	void Start ()
	{
		sound = GetComponent<AudioSource>();//Get the sounds

		if(Alive) //If station is alive
		{
			SetStationActive (true); //Activate station
			// A live station restarts at the full health of its upgrade level; damage is not kept.
			Health = HealthUpgradeLevel; //HealthupgradeLevel
		}
		else 
		{
			SetStationActive(false); //Deactivate station
		}
	}//END void Start()
	
	void OnCollisionEnter2D(Collision2D other) //if object collides with MissileStation
	{
		if(other.gameObject.tag == "Meteor") //and the object is a meteor
		{
			sound.PlayOneShot(sound.clip); //Play the sound

			//Spawn an explosion and remove within 3 seconds
			clone = Instantiate (ExplosionPrefab, this.transform.position, 
			                     Quaternion.identity) as ParticleSystem;
			Destroy(clone.gameObject, 3);

			Destroy(other.gameObject);//Remove the meteor
			GameObject.FindGameObjectWithTag("MeteorSpawner").GetComponent<MeteorSpawner>().MeteorsRemaining--;//Reduce the number of meteors remaining
			
			// Each meteor hit costs 10, so level 10 health dies in one hit and level 50 in five.
			Health -= 10; //Reduce the health of station
			
		}//end if(other.gameObject.tag == "Meteor")
		else if(other.gameObject.tag == "CarePackage") //and the object is a care package
		{			
			Destroy(other.gameObject);//Remove the care package

		}//end else if(other.gameObject.tag == "CarePackage")
	}//END void OnCollisionEnter2D(Collision2D other)
	
	// Update is called once per frame
	void Update ()
	{
		if(Health <= 0)//If Health is depleted
		{
			Alive = false;//The station is dead
		}//end if(Health <= 0)

		if(Alive == false)//And the station is dead
		{
			// Runs every frame once dead, and nothing shown sets Alive back to true here.
			SetStationActive (false);
		}

	}//END void Update()

	/** Enables or disables the station. */
	private void SetStationActive(bool condition)
	{
		this.gameObject.renderer.enabled = condition;
		this.gameObject.collider2D.enabled = condition;
		this.gameObject.GetComponent<FireMissile>().ReadyToFire = condition;
		this.gameObject.GetComponentInChildren<MeshRenderer>().enabled = condition;
	}

	//These two sections are to recieve and set the upgrade levels of each station
	//based on the upgrade the player selects
	public int HealthUpgradeLevel 
	{
		get {return healthUpgradeLevel;}
		// The setter writes Health too, so assigning a level resets current health.
		set {healthUpgradeLevel = setHealthUpgradeLevel(value);}
	}

	public int MissileUpgradeLevel
	{
		get {return missileUpgradeLevel;}
		set {missileUpgradeLevel = setMissileUpgradeLevel(value);}
	}

	//Sets the health of each based off the upgrade level
	int setHealthUpgradeLevel(int upgradeLevel)
	{
		// Only 10 to 50 in steps of 10 are accepted; any other value falls back to 10.
		switch(upgradeLevel)
		{
		case 10:
			
			return Health = 10;
			
		case 20:
			
			return Health = 20;
		case 30:
			
			return Health = 30;
		case 40:

			return Health = 40;
		case 50:
			
			return Health = 50;
		default:
			
			return Health = 10;
			
		}//end switch(upgradeLevel)
	}//END int setHealthUpgradeLevel()

	//Sets the missile count of each based off the upgrade level
	int setMissileUpgradeLevel(int upgradeLevel)
	{
		// Same mapping for missiles: the level becomes FireMissile.MissileCount, and unknown
		// values become 10.
		switch(upgradeLevel)
		{
		case 10:
			
			return this.transform.GetComponent<FireMissile>().MissileCount = 10;
			
		case 20:
			
			return this.transform.GetComponent<FireMissile>().MissileCount = 20
				;
		case 30:
			
			return this.transform.GetComponent<FireMissile>().MissileCount = 30;
		case 40:
			
			return this.transform.GetComponent<FireMissile>().MissileCount = 40;
		case 50:
			
			return this.transform.GetComponent<FireMissile>().MissileCount = 50;
		default:
			
			return this.transform.GetComponent<FireMissile>().MissileCount = 10;
		}//end switch(upgradeLevel)
	}//END int setMissileUpgradeLevel()


	

}//END MissileStationStats
