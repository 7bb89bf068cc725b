using UnityEngine;

public class MissileCollision : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerExit2D(Collider2D other) //If the missile exits the view
	{
		if(other.gameObject.tag == "Missile")
		{
			Debug.Log("Left View");
		}
	}//END void OnTriggerExit2D(Collider2D other)
	void Update () 
	{
		// Leaving the screen destroys the missile and re-arms every station, not only the one that
		// fired.
		if(!renderer.isVisible)//if the Missile is no longer visible
		{
			Destroy(this.gameObject);//Destroy the missile
			GameObject[] launcherStation = GameObject.FindGameObjectsWithTag("MissileStation");
			foreach(GameObject launcher in launcherStation)
			{
				launcher.GetComponent<FireMissile>().ReadyToFire = true;//Allow to fire again
			}
		}//end if(!renderer.isVisible)
	}//END void Update()
}//END MissileCollision
