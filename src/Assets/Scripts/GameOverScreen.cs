/*
 * Shows the game-over panel. Appear flags the game as over on the Cube's TickScript, stops all
 * coroutines on the pieces and on the CubeFaceTable, plays the appear animation and writes the
 * score. makeActive sets m_IsActive, after which GameOverScreenButton sets willLoadMenu and calls
 * DisplayAd, which just calls loadScene.
 */
using UnityEngine;

namespace Garmeria
{
    public class GameOverScreen : MonoBehaviour
    {
    	public bool m_IsActive;
    	public bool willLoadMenu;
    	protected PlayerInfosScript playerInfosScript;

        // Use this for initialization
        protected void Start()
        {
        	playerInfosScript = GameObject.Find("PlayerInfosCamera").GetComponent<PlayerInfosScript>();
        }
        
        public void Appear()
        {
        	TickScript tickScript = GameObject.Find("Cube").GetComponent<TickScript>();
        	// m_GameIsOver is set first; then the coroutines on every piece and on the face table
        	// are stopped, halting their movement and face changes behind the panel.
        	tickScript.m_GameIsOver = true;
        	foreach (FormScript form in tickScript.GetFormScripts())
        	{
        	    form.StopAllCoroutines();
        	}
        	GameObject.Find("Cube").GetComponent<CubeFaceTable>().StopAllCoroutines();
        	
        	GetComponent<Animator>().SetTrigger("appear");
        	
        	transform.Find("score").GetComponent<TextMesh>().text = " " + playerInfosScript.m_Score + " ";
        }
        
        public void DisplayAd()
        {
        	loadScene();
        }
        
        protected void makeActive()
        {// "Callback" (placed in the anim component)
        	m_IsActive = true;
        }
        
        protected void loadScene()
        {
	        if (willLoadMenu)
	        {
	        	// Loads build index 0 when the button asked for the menu, and index 1 otherwise.
	        	UnityEngine.SceneManagement.SceneManager.LoadScene( 0);
	        }
	        else
	        {
	        	UnityEngine.SceneManagement.SceneManager.LoadScene( 1);
	        }        
        }
    }
}
