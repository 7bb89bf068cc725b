using UnityEngine;

/// <summary>
/// Placed on the ground; handles meteors and care packages that reach the city.
/// </summary>
public class MeteorCleanUp : MonoBehaviour 
{
	//Get the particle effect holder
	public ParticleSystem ExplosionPrefab;
	//Get the sound effect
	private AudioSource sound;
	//Deploy the explosion effect at the meteors location
	private ParticleSystem clone;

	// Use this for initialization
	void Start () 
	{
		sound = this.GetComponent<AudioSource>();
	}

	// Called when an obj collides with another obj
	void OnCollisionEnter2D(Collision2D other)
	{
		if(other.gameObject.tag == "Meteor")//if the objects touching is a Meteor
		{
			sound.PlayOneShot(sound.clip); //Play the sound effect once
			clone = Instantiate(ExplosionPrefab, other.transform.position, 
			                    Quaternion.identity) as ParticleSystem; //Spawn a particle system
			// The explosion is removed after 3 seconds so spawned particle objects do not build
			// up.
			Destroy(clone.gameObject, 3); //Remove the particle system within 3 seconds
			Destroy(other.gameObject); //Remove the meteor
			// Keeps the spawner's live meteor count in step when a meteor is removed here.
			GameObject.FindGameObjectWithTag("MeteorSpawner").GetComponent<MeteorSpawner>().MeteorsRemaining--; //Decrement the number of remaining meteors
			
			if(!GameManager.LevelComplete && !GameManager.IsGameOver) //If the level or game has not be completed
			{
				// Health falls by 20 per hit, and only while it is not already 0. Starting from
				// 100, five hits give 80, 60, 40, 20, 0 and then it stays at 0.
				if(GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().CityHealth != 0) //If the city health is not at 0
				{
					GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().CityHealth -= 20; //Remove 20 from the city healh
				}//end if(GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().CityHealth != 0)
			}//end if(!GameManager.LevelComplete && !GameManager.IsGameOver)
			// The label is refreshed even when no damage was applied.
			GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().CityHealthText.text = "Population: " + 
				GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().CityHealth + "K";//print the new health to the screen

		}//end if(other.gameObject.tag == "Meteor")
		else if(other.gameObject.tag == "CarePackage")//If Object is a Care package
		{
			sound.PlayOneShot(sound.clip);//Play the sound effect once
			clone = Instantiate(ExplosionPrefab, other.transform.position, 
			                    Quaternion.identity) as ParticleSystem; //Spawn a particle system
			Destroy(clone.gameObject, 3); //Remove the particle system within 3 seconds
			Destroy(other.gameObject);//Remove the care package
		}//end  else if(other.gameObject.tag == "CarePackage")
	}//END void OnCollisionEnter2D()

	// Update is called once per frame
	void Update () 
	{

	}
}
