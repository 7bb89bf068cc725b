using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.Native.PInvoke;

/// <summary>
/// Short-lived blast area: it destroys meteors, aliens and care packages it touches, then removes
/// itself after ExplosionTime.
/// </summary>
public class MissileExplosion : MonoBehaviour 
{
	public ParticleSystem ExplosionPS;
	public float ExplosionRadius = 0.5f;

	//duration of explosion
	public float ExplosionTime = 1.0f;

	//time since last call
	float timer;
	float timerClone;

	private bool cloneSpawned = false; //Used to determine if cloned prefab has been spawned

	ParticleSystem clone;
	ParticleSystem clone2;
	void Start () 
	{
		//Spawn an explsion at the location the prefab is spawned
		clone = Instantiate(ExplosionPS, transform.position, Quaternion.identity) as ParticleSystem;
		// The visual effect has its own 3 second lifetime, apart from the blast object's
		// ExplosionTime.
		Destroy(clone.gameObject, 3); //Remove within 3 seconds
	}
	
	// Update is called once per frame
	void Update () 
	{
		timer += Time.deltaTime;//increment time since last call

		//When time is up
		if(timer > ExplosionTime)
		{
			//Destroy the explosion game object
			Destroy( gameObject );
		}//end if(timer > ExplosionTime)
	}//END void Update()
	// Called when an obj collides with another obj
	void OnCollisionEnter2D(Collision2D other)
	{
		//if the missile explosion collides with a meteor
		if(other.gameObject.tag == "Meteor")
		{
			//Spawn an explosion effect at the collision
			clone2 = Instantiate(ExplosionPS, other.transform.position, Quaternion.identity) as ParticleSystem;
			Destroy(clone2.gameObject, 3); //Remove within 3 seconds
			Destroy(other.gameObject); //Destroy the meteor
			// Each kill adds 100 × ScoreModifier; a modifier of 2 gives 200.
			GameObject.FindGameObjectWithTag("MeteorSpawner").GetComponent<MeteorSpawner>().MeteorsRemaining--; //Decrement Remaining meterors
			GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().Score += (100 * 
				GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().ScoreModifier); //Increment score based off modifier
			Debug.Log("Score: " + GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().Score);
			Debug.Log("Score increase * Modifier: " + (100 * GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().ScoreModifier));
		}//end if(other.gameObject.tag == "Meteor")
		
	}//END void OnCollisionEnter2D
	
	// Called when an obj touches the trigger i.e collider is checked trigger
	void OnTriggerEnter2D(Collider2D other)
	{
		//If the missile explosion collides with an Alien
		if(other.gameObject.tag == "Alien")
		{
			//Spawn an explosion effect where alien dies
			clone2 = Instantiate(ExplosionPS, other.transform.position, Quaternion.identity) as ParticleSystem;
			// The cast below relies on GameManager.Start having made PlayGamesPlatform the active
			// platform.
			GameObject.FindGameObjectWithTag("GameManager").GetComponent<AlienManager>().GiveBonus(); //Give a bonus
			//Increment achievement
			((PlayGamesPlatform)Social.Active).IncrementAchievement("YOUR_ALIEN_ACHIEVEMENT_ID", 1,  (bool success) => {});

			Destroy(clone2.gameObject, 3); //Remove within 3 seconds
			Destroy(other.gameObject);//Destroy the alien

		}//end if(other.gameObject.tag == "Alien")
		//if the missile obj hits a CarePackage
		else if(other.gameObject.tag == "CarePackage")
		{
			//Spawn an explosion effect where care package dies
			clone2 = Instantiate(ExplosionPS, other.transform.position, Quaternion.identity) as ParticleSystem;

			//Give a care package bonus
			GameObject.FindGameObjectWithTag("GameManager").GetComponent<CarePackageManager>().GiveBonus();
			//Increment achievement
			((PlayGamesPlatform)Social.Active).IncrementAchievement("YOUR_CARE_PACKAGE_ACHIEVEMENT_ID", 1,  (bool success) => {});

			Destroy(clone2.gameObject, 3); //Remove within 3 seconds
			Destroy(other.gameObject);//Destroy the package

		}
	}//END void OnTriggerEnter2D(Collider2D other)
}//END class MissileExplosion
