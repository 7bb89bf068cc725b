using UnityEngine;//Uses Unity Effects
//Uses Google Play Games
using GooglePlayGames;
using GooglePlayGames.BasicApi;
//Uses Unity GPGS plugin
using UnityEngine.SocialPlatforms;
//Uses namespace for Unity GPGS plugin
using GooglePlayGames.Native.PInvoke; 

/// <summary>
/// Menu input handler: raycasts the first touch, greys a button on touch-down and acts on touch-up.
/// Only touch input is read, so mouse clicks do nothing here.
/// </summary>
public class MainMenuScript : MonoBehaviour 
{
	/** Variable indication auth is pending so users cannot call invalid 
	stuff afte call. */
	public static bool mWaitingForAuth = false;

	/// <summary>
	/// Kept as a field so the hit from a frame with a touch is still available when the phase
	/// switch runs.
	/// </summary>
	RaycastHit2D hit;
	
	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.touchCount > 0) //When a touch input is detected...
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
			hit = Physics2D.Raycast(ray.origin, ray.direction);
		}

		// Only the first touch is used; extra fingers are ignored.
		if(Input.touchCount > 0 && hit.collider != null)
		{
			switch(Input.GetTouch(0).phase)
			{
			case TouchPhase.Began:
				Debug.Log(hit.collider.name);
				// Buttons are told apart by tag, so the scene objects must carry exactly these tag
				// strings.
				if(hit.collider.tag == "StartBtn")
				{
					hit.collider.gameObject.GetComponent<SpriteRenderer>().color = Color.gray;
				}
				else if(hit.collider.tag == "QuitBtn")
				{
					hit.collider.gameObject.GetComponent<SpriteRenderer>().color = Color.gray;
				}
				else if(hit.collider.tag == "HighScoresShow")
				{
					hit.collider.gameObject.GetComponent<SpriteRenderer>().color = Color.gray;
				}
					break;
				case TouchPhase.Ended:
					Debug.Log(hit.collider.name);
					Debug.Log(hit.collider.name);
					if(hit.collider.tag == "StartBtn")
					{
						hit.collider.gameObject.GetComponent<SpriteRenderer>().color = Color.white;
						gameObject.GetComponent<AudioSource>().PlayOneShot(gameObject.GetComponent<AudioSource>().clip);
						// The achievement is reported only when signed in; the scene loads either
						// way.
						if (Social.Active.localUser.authenticated) 
						{
							// Unlock the achievement
							Social.Active.ReportProgress("YOUR_START_ACHIEVEMENT_ID", 
							                             100.0f, (bool success) => 
							            {
								Debug.LogWarning(success ? 
								                 "Successfully unlocked!" : 
								                 "Unlock failed.");
							});
						}
						// Loading the scene ends this menu, so anything after this line in the
						// branch would not run for the player.
						Application.LoadLevel("Game");
					}
					else if(hit.collider.tag == "QuitBtn")
					{
						hit.collider.gameObject.GetComponent<SpriteRenderer>().color = Color.white;
						gameObject.GetComponent<AudioSource>().PlayOneShot(gameObject.GetComponent<AudioSource>().clip);
						Application.Quit();
					}
					else if(hit.collider.tag == "HighScoresShow")
					{
						hit.collider.gameObject.GetComponent<SpriteRenderer>().color = Color.white;
						gameObject.GetComponent<AudioSource>().PlayOneShot(gameObject.GetComponent<AudioSource>().clip);
						//Gets the currents user 
						if (Social.Active.localUser.authenticated) 
						{
							// open the leaderboard
							Social.Active.ShowLeaderboardUI();
						}
						else
						{
							// Logs in if user not Logged In
							LoginToGPS();
						}
					}
					else if(hit.collider.tag == "GooglePlay")
					{
						gameObject.GetComponent<AudioSource>().PlayOneShot(gameObject.GetComponent<AudioSource>().clip);
						// Logs in if user not Logged In
						LoginToGPS();
					}
				break;
					//moves,scrolls with one finger
				case TouchPhase.Moved:

					break;
					//do nothing because nothing happened, just an empty finger contact on touchpad
				case TouchPhase.Stationary:
					break;
				case TouchPhase.Canceled:
					break;
			}//end switch(Input.GetTouch(0).phase)
		}//end if(Input.touchCount > 0 )
	}
	/// <summary> Logs in to Google Play Games services. </summary>
	public void LoginToGPS()
	{
		// activate GPGS
		PlayGamesPlatform.Activate();
		// enable debug log
		GooglePlayGames.Utils.Logger.DebugLogEnabled = true;

		// Guards against starting a second sign-in while the first callback has not returned.
		if (mWaitingForAuth)
			return;
		if (!Social.localUser.authenticated) 
		{
			mWaitingForAuth = true;
			Debug.LogWarning("Authenticating...");
			// The callback clears the flag on success and on failure alike, so a failed sign-in
			// can be retried.
			Social.localUser.Authenticate((bool success) => 
			                              {
				mWaitingForAuth = false;
				Debug.LogWarning(success ? 
				                 "Successfully authenticated" : 
				                 "Authentication failed.");
			});
		}
		else
		{
			// When already signed in, this button shows achievements instead of signing in again.
			Social.Active.ShowAchievementsUI();
		}
	}


}//END class MainMenuScript
