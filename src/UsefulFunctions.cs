/*
 * Holds per-quest gameplay state for a level scene, keyed by the saved "Quest" index in
 * PlayerPrefs. That index picks the active environment set, the tagged objects that must still be
 * dropped into a detector, the arrow targets, and whether the quest is a bonus coin level. Start
 * reads the index to choose arrow targets and switch the bonus GUI, so it must be saved before the
 * scene starts. DropObjectName takes a collider and its detector and ends the quest through
 * GameSuccess or GameFail, which hand off to the UI and quest singletons. The other methods toggle
 * the timer, enemy AI, finish lines, water particles and a limited number of respawns.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using TMPro;
using UnityEngine.EventSystems;

public class UsefulFunctions : MonoBehaviour
{
    [Serializable]
    public class DropTargets
    {
        [Serializable]
        public class TargetProperties
        {
            /// <summary>
            /// Compared with CompareTag, so this must be an existing tag name.
            /// </summary>
            public string targetname;
            /// <summary>
            /// How many objects with that tag still have to be dropped; DropObjectName counts it
            /// down to zero on this serialized instance.
            /// </summary>
            public int count;
        }

        public TargetProperties[] targetObject;
    }
    
    [Serializable]
    public class ArrowTarget
    {
        /// <summary>
        /// Each entry is the ordered list of arrow targets for one quest index.
        /// </summary>
        public Transform[] levelTargets;
    }

    public GameObject floorDetector;

    public GameObject[] env_Assets;

    /// <summary>
    /// Indexed by the quest index; each entry lists the tags and counts needed to finish that
    /// quest.
    /// </summary>
    public DropTargets[] lvlDrpObjctTrgts;

    /// <summary>
    /// Number of target entries in the current quest whose count has reached zero; the quest is
    /// complete once it reaches the entry count.
    /// </summary>
    private int totalObjectsCount;

    public ArrowTarget[] arrowTargets;

    public Transform[] currentArrowTargets;
    public arrow arrowScript;
    [Header("Bonus Level Properties")] public TextMeshProUGUI obtainedCoins;
    public TextMeshProUGUI totalCoins;
    /// <summary>
    /// Holds three values, read in order for quests 3, 7 and 11 by GetTargetCoins.
    /// </summary>
    public int[] bonusLvlsTotalCoins;
    public TextMeshProUGUI energyPercent;

    [Space(10)] public GameObject lvl5EnemyCar;
    public GameObject lvl5finsishLine;
    /// <summary>
    /// Set instead of calling GameSuccess when quest 4 has dropped all of its targets.
    /// </summary>
    [HideInInspector] public bool isDropallLvl5;

    [Space(10)] public GameObject lvl6EnemyCar;

    [Space(10)] public GameObject lvl7EnemyCar;

    [Space(10)] public GameObject waterButton;
    public Canvas waterCavas;
    public Slider waterProgressSlider;
    public GameObject plateFire;
    public TextMeshProUGUI countSpawnTxt;
    /// <summary>
    /// Respawns left; Respawn lowers it and mirrors it into countSpawnTxt.
    /// </summary>
    int countSpawn =2;
    RCCCarControllerV2 rccCarcontroller;

    void Start()
    {
        countSpawnTxt.SetText(countSpawn.ToString());
        rccCarcontroller = GameObject.FindObjectOfType<RCCCarControllerV2>();
        // The quest index must be a valid index into arrowTargets, or this throws.
        currentArrowTargets = arrowTargets[PlayerPrefs.GetInt("Quest")].levelTargets;
        arrowScript = FindObjectOfType<arrow>();
        if (CheckForBonusLevel())
        {
            print("This is bonus level");
            UiManager.Instance.EnableGuiForBonusLevel();
            totalCoins.text = GetTargetCoins().ToString();
        }
        else
        {
            UiManager.Instance.DisableGuiForBonusLevel();
        }
    }
    
    /// <summary>
    /// Hides every environment set and then shows only the one at the quest index.
    /// </summary>
    public void EnableEnvAssets(int quest)
    {
        foreach (GameObject t in env_Assets)
        {
            t.SetActive(false);
        }
        env_Assets[quest].SetActive(true);
    }

    public void DropObjectName(Collider dropObject, GameObject detectorGameObject)
    {
        DropTargets dropTargets = lvlDrpObjctTrgts[PlayerPrefs.GetInt("Quest")];
        foreach (DropTargets.TargetProperties ObjProp in dropTargets.targetObject)
        {
            // The loop does not break, so if two entries share a tag, both are counted down by one
            // drop. For example, with targets A:2 and B:1, dropping A, A and then B takes A to
            // zero (total 1), then B to zero (total 2 of 2), and the quest succeeds.
            if (dropObject.gameObject.CompareTag(ObjProp.targetname) && ObjProp.count > 0)
            {
                ObjProp.count--;
                if (ObjProp.count == 0)
                {
                    totalObjectsCount += 1;
                    if (totalObjectsCount >= dropTargets.targetObject.Length)
                    {
                        if (PlayerPrefs.GetInt("Quest") == 4)
                        {
                            isDropallLvl5 = true;
                        }
                        else
                        {
                            GameSuccess();
                        }
                    }
                }
            }
        }


        // Classification happens after counting: the player body fails the quest, an enemy car for
        // level 6 or 7 wins it, and any other object, counted or not, is destroyed.
        if (dropObject.CompareTag("playerBody"))
        {
            GameFail();
            Destroy(detectorGameObject);
        }
        else if (dropObject.CompareTag("lvl6EnemyCar"))
        {
            print("AI car reached");
            GameSuccess();
            Destroy(lvl6EnemyCar);
            Destroy(detectorGameObject);
        }
        else if (dropObject.CompareTag("lvl7EnemyCar"))
        {
            print("AI car reached");
            GameSuccess();
            Destroy(lvl7EnemyCar);
            Destroy(detectorGameObject);
        }
        else
        {
            Destroy(dropObject.gameObject);
        }
    }


    public void GameSuccess()
    {
        UiManager.Instance.EnableGuiForCutscene();
        // Requires an active object tagged "arrow"; otherwise the lookup returns null and this
        // line throws.
        GameObject.FindGameObjectWithTag("arrow").SetActive(false);
        QuestManager.Instance.isSuccess = true;
    }

    public void GameFail()
    {
        UiManager.Instance.EnableGuiForCutscene();
        GameObject.FindGameObjectWithTag("Player").SendMessage("DisableController");
        QuestManager.Instance.GameOver();
    }

    public void SetArrowTarget()
    {
        // Picks the first target that is still alive, because Unity objects destroyed earlier test
        // as false. If none is alive, the arrow keeps its current target.
        foreach (Transform target in currentArrowTargets)
        {
            if (target)
            {
                arrowScript.target = target;
                break;
            }
        }
    }
    
    public bool CheckForBonusLevel()
    {
        if (PlayerPrefs.GetInt("Quest") == 3)
        {
            return true;
        }
        else if (PlayerPrefs.GetInt("Quest") == 7)
        {
            return true;
        }
        else if (PlayerPrefs.GetInt("Quest") == 11)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Any quest that is not a bonus level gets 0. With 0, IncreaseBonusCoin would succeed on the
    /// very first coin.
    /// </summary>
    public int GetTargetCoins()
    {
        if (PlayerPrefs.GetInt("Quest") == 3)
        {
            return bonusLvlsTotalCoins[0];
        }
        else if (PlayerPrefs.GetInt("Quest") == 7)
        {
            return bonusLvlsTotalCoins[1];
        }
        else if (PlayerPrefs.GetInt("Quest") == 11)
        {
            return bonusLvlsTotalCoins[2];
        }
        return 0;
    }
    
    public void IncreaseBonusCoin()
    {
        // The text must hold an integer. The coin is counted before the check, so the coin that
        // brings the counter to the target wins the level.
        int obtainedCoinsInt = int.Parse(obtainedCoins.text);
        obtainedCoins.text = (obtainedCoinsInt + 1).ToString();
        if (obtainedCoinsInt + 1 >= GetTargetCoins())
        {
            GameSuccess();
            // Stores a flag that the bonus level was won.
            PlayerPrefs.SetInt("Bonus", 1);
            DisableTimer();
        }
    }

    public void EnableTimer()
    {
        // Expects a GameTimer component on this same object.
        gameObject.GetComponent<GameTimer>().enabled = true;
    }

    public void DisableTimer()
    {
        gameObject.GetComponent<GameTimer>().enabled = false;
    }

    public void EnableEnemyCarControls(GameObject enemyCar)
    {
        enemyCar.GetComponent<SAICSmartAICar>().enabled = true;
    }

    public void DisableEnemyCarControls(GameObject enemyCar)
    {
        enemyCar.GetComponent<SAICSmartAICar>().enabled = false;
    }

    public void EnableFinishLine(GameObject finishLine)
    {
        finishLine.SetActive(true);
    }

    public void DisableFinishLine(GameObject finishLine)
    {
        finishLine.SetActive(false);
    }

    public GameObject GetWaterParticleReference()
    {
        // The particle object is taken as the first child of the object tagged "water".
        return GameObject.FindGameObjectWithTag("water").transform.GetChild(0).gameObject;
    }

    public void EnableWaterParticles(GameObject waterParticles)
    {
        waterParticles.GetComponent<EllipsoidParticleEmitter>().emit = true;
    }

    public void DisableWaterParticles(GameObject waterParticles)
    {
        waterParticles.GetComponent<EllipsoidParticleEmitter>().emit = false;
    }
    
    public void Respawn()
    {
        if (countSpawn>0)
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            // Lifts the player 3 units straight up and leaves x, z and rotation unchanged.
            player.transform.position = new Vector3(player.transform.position.x, player.transform.position.y + 3f, player.transform.position.z);
            countSpawn-=1;
            countSpawnTxt.SetText(countSpawn.ToString());
            // When the last respawn is used, the respawn button is made non-interactable, so no
            // further respawn requests come from it.
            if(countSpawn==0){
                UiManager.Instance.respawnButton.interactable =false;
            }

        }
        
    }
}
