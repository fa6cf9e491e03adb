/*
 * Tracks score and lives and shows them, with the level, on child text meshes, firing each
 * display's "bump" trigger on update. Start resets the counters and finds the displays by child
 * name, so the update methods need it to have run first.
 */
using UnityEngine;

namespace Garmeria
{
	public class PlayerInfosScript : MonoBehaviour {

	    public int m_Score;
	    public int m_RemainingLives;

	    protected TextMesh m_ScoreDisplay;
	    protected TextMesh m_LvlDisplay;
	    protected TextMesh m_LifeDisplay;
	    protected Animator m_BandeauxLevelUp;
	    protected GameOverScreen m_GameOver;
		
		
		// Use this for initialization
		protected void Start () {
	        m_Score = 0;
	        m_RemainingLives = 3;

	        m_ScoreDisplay = transform.Find("txt_score").GetComponent<TextMesh>();
	        m_LvlDisplay = transform.Find("txt_lvl").GetComponent<TextMesh>();
	        m_LifeDisplay = transform.Find("txt_life").GetComponent<TextMesh>();
	        m_BandeauxLevelUp = transform.Find("bandeauxLvlUp").GetComponent<Animator>();

	        m_ScoreDisplay.text = "score: 0";
	        UpdateLives();

	        m_GameOver = GameObject.Find("AdvertCam/gameOver_background").GetComponent<GameOverScreen>();
		}
	    public void LostALife()
	    {
	        // Pre-decrement: reaching zero shows the game-over screen, and the lives text is
	        // refreshed either way.
	        if (--m_RemainingLives <= 0)
	            m_GameOver.Appear();

	        UpdateLives();
	    }
	    public void UpdateScore(int levelMultiplier, bool dashed = false)
	    {
	        // Adds 20 per multiplier, plus 1 per multiplier when dashed, so a multiplier of 3 with
	        // a dash adds 63.
	        m_Score += 20*levelMultiplier;
	        if (dashed)
	            m_Score += 1*levelMultiplier;

	        m_ScoreDisplay.text = "score: " + m_Score;
	        m_ScoreDisplay.transform.GetComponent<Animator>().SetTrigger("bump");
	    }
	    public void UpdateLives()
	    {
	        // Only counts 0 to 3 have a text; any other count keeps the old text but still fires
	        // the bump.
	        if (m_RemainingLives == 3)
	            m_LifeDisplay.text = "❤ ❤ ❤";
	        else if (m_RemainingLives == 2)
	            m_LifeDisplay.text = "✕ ❤ ❤";
	        else if (m_RemainingLives == 1)
	            m_LifeDisplay.text = "✕ ✕ ❤";
	        else if (m_RemainingLives == 0)
                m_LifeDisplay.text = "✕ ✕ ✕";

	        m_LifeDisplay.transform.GetComponent<Animator>().SetTrigger("bump");
	    }
	    public void UpdateLevel(int level)
	    {
	        // The level is shown one-based, so level 0 displays "lvl 1".
	        m_LvlDisplay.text = "lvl " + (level+1);
	        m_LvlDisplay.transform.GetComponent<Animator>().SetTrigger("bump");
            m_BandeauxLevelUp.SetTrigger("slide");
	    }
	}
}
