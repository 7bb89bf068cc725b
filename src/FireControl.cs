using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using System.Collections.Generic;

public class FireControl : MonoBehaviour
{
    /// <summary>
    /// Placeholder ID that must be replaced with the real achievement ID before the increment can
    /// succeed.
    /// </summary>
    private const string PewPewPewAchievementId = "YOUR_ACHIEVEMENT_ID";

    void Start()
    {

    }

    void Update()
    {
        if (!GameManager.LevelComplete && !GameManager.IsGameOver)
        {
            // Fires once per touch release. GetNearestTaggedObject returns null when no station is
            // alive with ammo, and then nothing fires.
            if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended && GetNearestTaggedObject() != null && GetNearestTaggedObject().GetComponent<FireMissile>().MissileCount > 0 &&
                GetNearestTaggedObject().GetComponent<FireMissile>().ReadyToFire)
            {

                // Recomputes the nearest station; the result matches the check above because the
                // touch is unchanged within the frame.
                GetNearestTaggedObject().GetComponent<FireMissile>().Fire();

                ///////////////////////////////////////////////////////////////////////Achievement//////////////////////////////////////////////////////////////////
                ((PlayGamesPlatform)Social.Active).IncrementAchievement(
                   PewPewPewAchievementId, 1, (bool success) =>
                   {
                   });
            }
        }
    }

    //Checks which launcher station is closest to the tap position.
    GameObject GetNearestTaggedObject()
    {
        // Squared distances are compared, which keeps the ordering without a square root.
        float DistanceToObject = Mathf.Infinity;
        List<GameObject> gameObjectsWithTag = new List<GameObject>();
        gameObjectsWithTag.AddRange(GameObject.FindGameObjectsWithTag("MissileStation"));

        //Removes all missile stations without any more missiles to fire. Prevents tapping a missile station with no more ammo to fire. 
        for (int i = 0; i < gameObjectsWithTag.Count; i++)
        {
            if (gameObjectsWithTag[i].GetComponent<FireMissile>().MissileCount == 0 || gameObjectsWithTag[i].GetComponent<MissileStationStats>().Alive == false)
            {      
                gameObjectsWithTag.RemoveAt(i);
                // Steps back so the element shifted into slot i is not skipped.
                i--;
            }
        }        

        GameObject nearestTaggedObject = null;
        foreach (GameObject taggedObject in gameObjectsWithTag)
        {
            Vector3 position = taggedObject.transform.position;

            // Uses the first touch, so this needs touchCount > 0.
            float distance = (position - Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position)).sqrMagnitude;

            if (distance < DistanceToObject)
            {
                nearestTaggedObject = taggedObject;
                DistanceToObject = distance;
            }
        }
        return nearestTaggedObject;
    }
}
