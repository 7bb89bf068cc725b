/*
 * On Escape release, quits if the loaded level is StartScreen and otherwise loads StartScreen, so
 * Escape backs out once, then exits.
 */
using UnityEngine;

public class ApplicationFunctions : MonoBehaviour
{

    void Start()
    {

    }

    void LateUpdate()
    {
        if (Input.GetKeyUp(KeyCode.Escape) && Application.loadedLevelName == "StartScreen")
        {
            Application.Quit();
        }
        else if (Input.GetKeyUp(KeyCode.Escape))
        {
            Application.LoadLevel("StartScreen");
        }
    }
}
