/*
 * Fills the game-over screen's final score and level labels from the tagged GameManager. SetLabels
 * changes nothing unless a level has ended or the game is over.
 */
using UnityEngine;

public class GameOver : MonoBehaviour
{
    public GUIText ScoreText, LevelText;
    int score, level;
    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void SetLabels()
    {
        if (GameManager.LevelComplete || GameManager.IsGameOver)
        {
            score = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().Score;
            level = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().Level;
            ScoreText.text = "Final Score: " + score;
            LevelText.text = "Level: " + level;
        }
    }
}
