/*
 * Fills the level-complete labels and pays the population bonus. SetLabels adds ten points per
 * remaining CityHealth unit to GameManager.Score and writes the total back.
 */
using UnityEngine;

public class LevelFinished : MonoBehaviour
{
    public GUIText ScoreText, LevelText,BonusScoreText;
    int bonusScore,score,level;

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
            // For example, a CityHealth of 85 and a Score of 4000 give a bonus of 850 and a final
            // score of 4850.
            bonusScore = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().CityHealth * 10;
            score = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().Score;
            level = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().Level;
            BonusScoreText.text = "Population Bonus: " + bonusScore;
            ScoreText.text = "Final Score: " + (score + bonusScore);
            LevelText.text = "Level: " + level;
            GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().Score = score + bonusScore;
        }
    }
}
