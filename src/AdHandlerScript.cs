using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows ads through the ad service. A "MultiMissile" ad watched to the end rewards the player with
/// FireMissile.MultiMissileAbility, so stations can fire again before their missile explodes.
/// </summary>
public class AdHandlerScript : MonoBehaviour
{
    public static AdHandlerScript Instance;

    void Awake()
    {
        Instance = this;
    }

    public void TriggerAd()
    {
        TriggerAd(null);
    }

    public void TriggerAd(string zone)
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = (ShowResult result) =>
        {
            if (zone == "MultiMissile" && result == ShowResult.Finished)
            {
                FireMissile.MultiMissileAbility = true;
            }
        };
        Advertisement.Show(zone, options);
    }
}
