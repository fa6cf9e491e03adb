using UnityEngine;
using System.Collections;

namespace Garmeria
{
	public class TickScript : MonoBehaviour {

	    public bool m_GameIsOver;
	    public int m_CurrentLevel;
        public int m_LevelCheckedPiecesCount;
	    public int m_SpawnedPiecesInLevel;
	    public int m_BaseSwapBeforeChange;
	    public float moduleA = 4f;
	    public float moduleB = 0.025f;
	    public int m_BaseIntervalLvlUp = 20; //Intervalle de base de changement de forme ou de position
	    public int m_CoefIntervalLvlUp = 1; //Chaque lvl-up fait augmenter l'intervalle de `m_CoefIntervalLvlUp`.


        /// <summary>
        /// At level 0 this is 4/(0+1)+0.25 = 4.25 s, and at level 40 it is 4/2+0.25 = 2.25 s. Zero
        /// makes the next tick immediate when no piece is active. Infinity makes the wait never end
        /// after game over.
        /// </summary>
        public float m_IntervalTick //Vitesse du jeu. Plus on monte, plus c'est rapide.
	    {
	        get
	        {
	            if (!m_GameIsOver)
	            {
	                if (m_NoMorePieces)
	                    return 0;
	                return moduleA/(moduleB*m_CurrentLevel + 1) + 0.25f;
	            }
	            return float.PositiveInfinity;
	        }
	    }
	    /// <summary>
	    /// Any state other than "inactive" counts as active.
	    /// </summary>
	    public bool m_NoMorePieces
	    {
	        get
	        {
	            if (m_FormScripts.Length > 0)
	            {
                    bool anyPieceActive = false;
	                foreach (var f in m_FormScripts)
	                {
	                    if (f.m_CurrentState != "inactive")
	                        anyPieceActive = true;
	                }
                    return !anyPieceActive;
	            }
                return true;
	        }
	    }
        /// <summary>
        /// With the defaults, level 5 gives 20+5*1 = 25 pieces per level.
        /// </summary>
        public int m_IntervalLvlUp //L'intervalle de changement de forme ou de position
	    {
	        get
	        {
	            return m_BaseIntervalLvlUp + m_CurrentLevel*m_CoefIntervalLvlUp;
	        }
	    }
	    public int m_RemainingPiecesToSpawn
	    {
	        get
	        {
                return m_IntervalLvlUp - m_SpawnedPiecesInLevel;
	        }
	    }
	    /// <summary>
	    /// Integer division: an interval of 25 gives 10 here and 20 for the second threshold.
	    /// </summary>
	    public int m_1stSpeedThreshold //combien de pièces avant de passer au second seuil.
	    {
	        get
	        {
	            return m_IntervalLvlUp*2/5;
	        }
	    }
	    public int m_2ndSpeedThreshold //combien de pièces avant de passer au troisième seuil.
	    {
	        get
	        {
	            return m_IntervalLvlUp*4/5;
	        }
	    }
	    /// <summary>
	    /// Checked pieces below the first threshold spawn every 3 ticks, up to the second every 2
	    /// ticks, and after that every tick.
	    /// </summary>
	    public int m_TickCountBetweenSpawns // au début on ne spawn que des pieces par 3 tick
	    {
	        get //a la fin, on ne spaw qu'une pieces par tick
	        {
	            if (m_LevelCheckedPiecesCount < m_1stSpeedThreshold)
	                return 3;
	            else if (m_LevelCheckedPiecesCount >= m_1stSpeedThreshold && m_LevelCheckedPiecesCount < m_2ndSpeedThreshold)
	                return 2;
	            return 1;
	        }
	    }

		protected SpawnFormScript spawner;

		protected CubeFaceTable m_cubeFaceTableScript;
		protected BackgroundPulse m_BackgroundPulseScript;
        protected PlayerInfosScript m_PlayerInfos;

        protected int m_NumberOfTicks;
	    protected int m_SwapsBeforeChange; //Depends on m_BaseSwapBeforeChange
	    protected int m_FormChangeCount; //Before we do a change de position, il faut faire x changements de forme
	    
	    protected FormScript[] m_FormScripts = new FormScript[16];


		// Use this for initialization
		protected void Start () {
			spawner = GameObject.Find("spawners").GetComponent<SpawnFormScript>();

	        Transform spawnerRight = GameObject.Find("spawner_right").transform;
	        Transform spawnerLeft = GameObject.Find("spawner_left").transform;
	        Transform spawnerUp = GameObject.Find("spawner_up").transform;
	        Transform spawnerDown = GameObject.Find("spawner_down").transform;

	        // Array layout: indices 0-3 are the right spawner, 4-7 left, 8-11 up and 12-15 down,
	        // each holding form0 to form3.
	        for (int i = 0; i < 4; ++i)
	        {
	            m_FormScripts[i]      = spawnerRight.FindChild("form" + i).GetComponent<FormScript>();
	            m_FormScripts[i+4]  = spawnerLeft.FindChild("form" + i).GetComponent<FormScript>();
	            m_FormScripts[i+8]  = spawnerUp.FindChild("form" + i).GetComponent<FormScript>();
	            m_FormScripts[i+12] = spawnerDown.FindChild("form" + i).GetComponent<FormScript>();
	        }

            m_SwapsBeforeChange = 2 + m_BaseSwapBeforeChange;
			m_cubeFaceTableScript = gameObject.GetComponent<CubeFaceTable>();
			m_BackgroundPulseScript = GameObject.Find("background camera").GetComponentInChildren<BackgroundPulse>();
            m_PlayerInfos = GameObject.Find("PlayerInfosCamera").GetComponent<PlayerInfosScript>();

            StartCoroutine("TickCoroutine");
		}

	    public IEnumerator TickCoroutine()
	    {
	        if (!m_BackgroundPulseScript.m_Ticking)
	        {
                m_BackgroundPulseScript.m_Ticking = true;  
	            yield return null; //We don't want ticks to happen concurrently, ie with ticking = false.
	        }
	        m_BackgroundPulseScript.m_Ticking = false;

            // The interval is read when the wait starts, so a level change only affects the next
            // wait.
            yield return new WaitForSeconds(m_IntervalTick);  

	        Camera.main.GetComponent<SoundControl>().playTickFX();

	        if (!LevelUpOrNot()) //La fonction renvoie true si le level up se passe, et fait le changement de position ou de forme.
	        {
	            // m_NumberOfTicks is not reset on level-up, so the spacing is applied to the total
	            // tick count. Spawning stops once the level quota is spent.
	            if (m_NumberOfTicks%m_TickCountBetweenSpawns == 0 && m_RemainingPiecesToSpawn > 0) //cf `m_TickCountBetweenSpawns`
	            {
	                spawner.SortUneCombinaison();
	                m_SpawnedPiecesInLevel++;
	            }

	            m_NumberOfTicks++;

	            foreach (var f in m_FormScripts)
	            {
	                f.Move();
	            }

                // Each run starts the next. On a level-up this block is skipped, so the chain
                // stops there.
                StartCoroutine("TickCoroutine");
	        }
	    }

	    public bool LevelUpOrNot()
	    {
	        // The count is reset to 0 on level-up, so this fires when it reaches exactly
	        // m_IntervalLvlUp.
	        bool levelup = m_LevelCheckedPiecesCount > 0 && m_LevelCheckedPiecesCount%m_IntervalLvlUp == 0; //tout les `m_IntervalLvlUp` checked pieces

	        if (levelup)
	        {
	            m_LevelCheckedPiecesCount = 0;

                // The level rises before the change type is chosen. The display gets the new
                // level.
                m_PlayerInfos.UpdateLevel(++m_CurrentLevel);  //incrémente le level

	            // Resetting this restores the full spawn quota for the new level.
	            m_SpawnedPiecesInLevel = 0;

	            string changetype = ComputeChangeType();

	            if (changetype == "Position")
					m_cubeFaceTableScript.StartCoroutine("SwitchFaces");  //swap positions
	            else if (changetype == "Forme")
					m_cubeFaceTableScript.StartCoroutine("ChangeFaces");  //change formes

				Camera.main.GetComponent<SoundControl>().playLvlupFX();
	        }

	        return levelup;
	    }

	    /// <summary>
	    /// Starting from base 0 the sequence is P P F P P P F P P P P F, where P is Position and F
	    /// is Forme. After the third Forme, only Position is returned.
	    /// </summary>
	    public string ComputeChangeType()
	    {
	        if (m_FormChangeCount >= 3 || m_SwapsBeforeChange > 0)
	        {
	            m_SwapsBeforeChange--;
	            return "Position";
	        }

	        m_BaseSwapBeforeChange++;
	        m_SwapsBeforeChange = 2 + m_BaseSwapBeforeChange;

	        m_FormChangeCount++;
	        return "Forme";
	    }

	    public FormScript[] GetFormScripts()
	    {
	        return m_FormScripts;
	    }
	}
}
