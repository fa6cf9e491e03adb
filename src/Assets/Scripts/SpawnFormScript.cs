/*
 * Picks where the next shape spawns and which cube face it copies. SortUneCombinaison first runs
 * ChoixDuCas, which rolls a weighted case whose odds shift with the current level. It then runs
 * PositionEtFormeDuSpawn, which maps that case to a target face and a spawner side; both steps
 * only write fields that SortUneCombinaison reads afterwards. It then takes the target face's
 * current shape from the cube's face table and passes it to the child spawner for that side. Start
 * must have found the cube and its tick script before any of this runs.
 */
using UnityEngine;
using Random = UnityEngine.Random;

namespace Garmeria
{
	public class SpawnFormScript : MonoBehaviour {

        public int HardestLevel = 50; //Le level à partir duquel on atteint definitivement maxPercentV_I. Avant, on interpole.

	    /// <summary>
	    /// These three fields carry one roll's result between the steps: the case is set first,
	    /// then the face and side, and SortUneCombinaison reads the face and side last.
	    /// </summary>
	    protected string m_TargetFace;  
	    protected string m_SpawnCase;
	    protected string m_SpawnPostion;
        protected CubeFaceTable m_Cube;
        protected TickScript m_TickScript;

		// Use this for initialization
		protected void Start () {
            m_Cube = GameObject.Find("Cube").GetComponent<CubeFaceTable>();
            m_TickScript = m_Cube.GetComponent<TickScript>();
        }

	    public void SortUneCombinaison()
	    {
	        ChoixDuCas();
            PositionEtFormeDuSpawn();

	        string target = string.Empty;

	        // Face names map to slots 0 to 5 of the cube's face table; an unmatched name leaves
	        // target empty.
	        if (m_TargetFace == "FaceAvant")
                target = m_Cube.m_Faces[0].GetComponent<CubeFaceId>().m_CurrentFace;
	        else if (m_TargetFace == "FaceDroite")
                target = m_Cube.m_Faces[1].GetComponent<CubeFaceId>().m_CurrentFace;
	        else if (m_TargetFace == "FaceDos")
                target = m_Cube.m_Faces[2].GetComponent<CubeFaceId>().m_CurrentFace;
	        else if (m_TargetFace == "FaceGauche")
                target = m_Cube.m_Faces[3].GetComponent<CubeFaceId>().m_CurrentFace;
	        else if (m_TargetFace == "FaceHaut")
                target = m_Cube.m_Faces[4].GetComponent<CubeFaceId>().m_CurrentFace;
	        else if (m_TargetFace == "FaceBas")
                target = m_Cube.m_Faces[5].GetComponent<CubeFaceId>().m_CurrentFace;

	        // The child spawner is found as "spawner_" plus the side, for example "spawner_up".
	        transform.Find("spawner_" + m_SpawnPostion).GetComponent<SpawnControl>().Spawn(target);
	    }

        protected void ChoixDuCas()
	    {
            // The level is capped at HardestLevel, so from there on the thresholds stay fixed.
            float level = Mathf.Min(m_TickScript.m_CurrentLevel, HardestLevel);
            // Each value is a cumulative upper bound on the 0 to 100 roll. The slopes sum to zero
            // and the intercepts to 100, so the last bound is 100 at every level. At level 0 the
            // bounds are 5, 30, 60, 80, 90, 95, 99, 100, 100; at level 50 they are 1, 5, 10, 15,
            // 35, 55, 75, 90, 100, which moves the odds toward the later cases.
            float maxPercentV_V = -4f / HardestLevel * level + 5; //de 5% à 1 en 50 tours.
            float maxPercentV_I = maxPercentV_V - 21f/HardestLevel * level + 25; // de 25% à 4 en 50 tours
            float max1_V_X = maxPercentV_I - 25f/HardestLevel * level + 30; // de 30% à 5 en 50 tours
            float max2_V_I = max1_V_X - 15f/HardestLevel * level + 20; // de 20% à 5 en 50 tours
            float max2_V_V = max2_V_I + 10f/HardestLevel * level + 10;  // de 10% à 25 en 50 tours
            float max1_I_V = max2_V_V + 15f/HardestLevel * level + 5;   // de 5% à 25 en 50 tours
            float max2_I_V = max1_I_V + 16f/HardestLevel * level + 4;   // de 4% à 25 en 50 tours
            float max1_I_I = max2_I_V + 14f/HardestLevel * level + 1;   // de 1% à 18 en 50 tours
            float max2_I_I = max1_I_I + 10f/HardestLevel * level;       // de 0% à 12 en 50 tours

	        // For example, at level 0 a roll of 42 lies between 30 and 60 and gives "2_V_V".
	        float diceRoll = Random.Range(0f, 100f); 

            // The bounds are strict, so a roll exactly on a bound matches no branch: the error is
            // logged and m_SpawnCase keeps its previous value. At level 0 the last band is empty,
            // so "2_I_I" never comes up.
            if (diceRoll > 0 && diceRoll < maxPercentV_V)
                m_SpawnCase = "0_V_V";
            else if (diceRoll > maxPercentV_V && diceRoll < maxPercentV_I)
                m_SpawnCase = "1_V_V";
            else if (diceRoll > maxPercentV_I && diceRoll < max1_V_X)
                m_SpawnCase = "2_V_V";
            else if (diceRoll > max1_V_X && diceRoll < max2_V_I)
                m_SpawnCase = "1_V_I";
            else if (diceRoll > max2_V_I && diceRoll < max2_V_V)
                m_SpawnCase = "2_V_I";
            else if (diceRoll > max2_V_V && diceRoll < max1_I_V)
                m_SpawnCase = "1_I_V";
            else if (diceRoll > max1_I_V && diceRoll < max2_I_V)
                m_SpawnCase = "2_I_V";
            else if (diceRoll > max2_I_V && diceRoll < max1_I_I)
                m_SpawnCase = "1_I_I";
            else if (diceRoll > max1_I_I && diceRoll < max2_I_I)
                m_SpawnCase = "2_I_I";
	        else
	        {
	            Debug.LogError("Erreur dans le choix du cas!");
	        }

	    }

	    protected void PositionEtFormeDuSpawn()
	    {
            //On match en code la position et la forme des faces pour les 9 cas envisageables.
            //Des fois le choix du spawnPoint est random, s'il y a plus qu'un seul point possible.
            if (m_SpawnCase == "0_V_V")
            {
                // A coin flip chooses between two fixed face-and-side pairs.
                if (Random.Range(0f, 100f) < 50f)
                {
                    m_TargetFace = "FaceHaut";
                    m_SpawnPostion = "up";
                }
                else
                {
                    m_TargetFace = "FaceDroite";
                    m_SpawnPostion = "right";
                }

            }
            else if (m_SpawnCase == "1_V_V")
            {
                m_TargetFace = "FaceAvant";
                // The face is fixed; only the side is random.
                if (Random.Range(0f, 100f) < 50f)
                    m_SpawnPostion = "up";
                else
                    m_SpawnPostion = "right";
            }
            else if (m_SpawnCase == "2_V_V")
            {
                if (Random.Range(0f, 100f) < 50f)
                {
                    m_TargetFace = "FaceDroite";
                    m_SpawnPostion = "up";
                }
                else
                {
                    m_TargetFace = "FaceHaut";
                    m_SpawnPostion = "right";
                }
            }
            else if (m_SpawnCase == "1_V_I")
            {
                m_TargetFace = "FaceAvant";
                if (Random.Range(0f, 100f) < 50f)
                    m_SpawnPostion = "down";
                else
                    m_SpawnPostion = "left";
            }
            else if (m_SpawnCase == "2_V_I")
            {
                // Face and side are drawn by two separate coins, giving four combinations of 25%
                // each.
                if (Random.Range(0f, 100f) < 50f)
                    m_TargetFace = "FaceHaut";
                else
                    m_TargetFace = "FaceDroite";

                if (Random.Range(0f, 100f) < 50f)
                    m_SpawnPostion = "down";
                else
                    m_SpawnPostion = "left";
            }
            else if (m_SpawnCase == "1_I_V")
            {
                m_TargetFace = "FaceDos";
                if (Random.Range(0f, 100f) < 50f)
                    m_SpawnPostion = "up";
                else
                    m_SpawnPostion = "right";
            }
            else if (m_SpawnCase == "2_I_V")
            {
                // This uses the same two-coin scheme as "2_V_I", with other faces and the up and
                // right sides.
                if (Random.Range(0f, 100f) < 50f)
                    m_TargetFace = "FaceBas";
                else
                    m_TargetFace = "FaceGauche";

                if (Random.Range(0f, 100f) < 50f)
                    m_SpawnPostion = "up";
                else
                    m_SpawnPostion = "right";
            }
            else if (m_SpawnCase == "1_I_I")
            {
                m_TargetFace = "FaceDos";
                if (Random.Range(0f, 100f) < 50f)
                    m_SpawnPostion = "left";
                else
                    m_SpawnPostion = "down";
            }
            else if (m_SpawnCase == "2_I_I")
            {
                // This pairs "FaceBas" with "left" or "FaceGauche" with "down", each half the
                // time.
                if (Random.Range(0f, 100f) < 50f)
                {
                    m_TargetFace = "FaceBas";
                    m_SpawnPostion = "left";
                }
                else
                {
                    m_TargetFace = "FaceGauche";
                    m_SpawnPostion = "down";
                }
            }
	    }
    }
}
