/*
 * Click handler on the game-over panel. Clicks are ignored until the parent GameOverScreen is
 * active; the first accepted click records whether to return to the menu, clears m_IsActive so
 * further clicks do nothing, and starts the scene load.
 */
using UnityEngine;

namespace Garmeria
{
    public class GameOverScreenButton : MonoBehaviour
    {
    	public bool m_BackToMenu;
    	protected GameOverScreen m_GameOverScreen;
    
        // Use this for initialization
        protected void Start()
        {
        	m_GameOverScreen = transform.parent.GetComponent<GameOverScreen>();
        }
       
        protected void OnMouseDown()
        {
            if (m_GameOverScreen.m_IsActive)
            {
	        	m_GameOverScreen.willLoadMenu = m_BackToMenu;
	        	m_GameOverScreen.m_IsActive = false;
	        	
	        	m_GameOverScreen.DisplayAd();
            }
        }
    }
}
