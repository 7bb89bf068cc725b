using UnityEngine;

/// <summary>
/// Sits on each upgrade button, MLvl1-4 and SLvl1-4, and records whether that upgrade was bought.
/// </summary>
public class UpgradeActivated : MonoBehaviour
{
    public bool UpgradeMade;
}
