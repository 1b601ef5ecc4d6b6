/*
 * Runs one quest level in a Unity scene. On start it reads the saved quest index from PlayerPrefs
 * and enables only that level's assets. It then either plays an intro camera cutscene or goes
 * straight to a start info panel, which freezes time until StartOk resumes it and starts the
 * vehicle and the controls for that level. Other scripts finish a level by setting isSuccess,
 * which Update turns into the success cutscene, a delayed interstitial ad and the success panel,
 * while failures go through GameOver and a skip counter. UI buttons call the remaining public
 * methods to pause, resume, rate, restart or load a neighbouring scene by build index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

/// <summary>
/// Expects an AudioSource, UsefulFunctions and CLProgress on the same GameObject, since several
/// methods call GetComponent for them without a null check.
/// </summary>
public class QuestManager : MonoBehaviour {
	
	/// <summary>
	/// Tracks whether PauseMenu has opened the pause panel; PauseMenu and Resume reset it, while
	/// the Escape handling in Update uses pauseToggle instead.
	/// </summary>
	private bool showWindow;
	private GameObject player;

    CelebrationScript celebrationScript;
	[Header("QuestManager Variables")]
	public int questNum; 	
	public GameObject CutSceneCam;
	[HideInInspector]
	public bool carMission;

    [HideInInspector]
    public int destinations;
	bool allowTimer;
	/// <summary>
	/// Seconds left on the countdown; each run of timer() subtracts one, so from 140 it reaches 0
	/// after 140 runs.
	/// </summary>
	int timerCount = 140; 
    /// <summary>
    /// getTargets and getTargetsAmount return these arrays themselves, so a caller that writes into
    /// them changes this object's state.
    /// </summary>
    string[] target = new string[9];
   
    [HideInInspector]
    public int[] Amount = new int[12];
	bool celebration = true;

	private int questId;
	string questStatement = string.Empty;

	private Vector3 pivot;
	float pivotPoint = 190.13f;
	
	[HideInInspector]
	public bool pause;
	[HideInInspector]
	public bool celebrate;
	[HideInInspector]
	public bool death;

	[HideInInspector]
	public bool timeDeath;
	[HideInInspector]
	public bool startQuest;
	
	// Sound
	public AudioClip successSound;
	public AudioClip failureSound;
	/// <summary>
	/// Static, so the count survives scene loads: GameOver opens the fail panel when it is 0 and
	/// the skip panel once it is 1 or more; startNext and Home set it back to 0.
	/// </summary>
	public static int skipvalue;
	public GameObject Joystick;
	public GameObject Pause;
	public GameObject info;
	public int TotalScore;
    public int ScorePoints;	
	public UnityEngine.UI.Text ScoreText;
	public bool startok = true;
	/// <summary>
	/// Flipped on every Escape press in Update, so presses alternate between pausing and resuming.
	/// </summary>
	bool pauseToggle;
	


    //  CutSceneManager Component
    CutsceneManager cutsceneManager;
	
	//Game progres 
	public int playerunlock;
    public AudioClip soundTouch;	
    
    [HideInInspector]
	public bool isSuccess = false;   
    private static QuestManager _instance;

	/// <summary>
	/// Finds the first QuestManager in the scene on first use and caches it; if none exists it
	/// returns null and searches again on the next access.
	/// </summary>
	public static QuestManager Instance
	{
		get
		{
			if (_instance == null)
			{ 
				_instance = FindObjectOfType<QuestManager>();
			}
			return _instance;
		}
	}

	#region ASSEST MANAGER

	[Header("levels Properties")]
	public GameObject[] lvlAssets;
	public GameObject[] lvlSpawnPositions;
	public string[] lvlStatements;
	public int [] automoodSpeed;
	#endregion
	
	GameObject celebrationParticles;
	UsefulFunctions myfunctions;

	
	[Header("Level Success cutscene")]
	public GameObject successCam;
	GameObject detectfloor;

	PlayerHandler playerHandler;

    // Use this for initialization
    void Start () {
		isSuccess 	= false;
		// GetInt returns 0 when the key was never saved, so a first run shows a score of 0.
		TotalScore = PlayerPrefs.GetInt("TotalScore");
		ShowScore (TotalScore);
		cutsceneManager		= FindObjectOfType<CutsceneManager>(); 
	    // The particle object is the first child of the camera found by this tag, so that camera
	    // needs that child when the scene starts.
	    successCam = GameObject.FindGameObjectWithTag("successCam");
        celebrationParticles = successCam.transform.GetChild(0).gameObject;
         
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        
        death = false;
		celebrate = false;
        UiManager.Instance.failPanel.gameObject.SetActive(false);
        celebrationScript = FindObjectOfType<CelebrationScript>();
        
        // setQuestID disables every level asset and enables only the one at the saved index before
        // the cutscene check below reads the same index.
        setQuestID(PlayerPrefs.GetInt("Quest"));
		GetComponent<UsefulFunctions> ().EnableEnvAssets(PlayerPrefs.GetInt("Quest"));
        
        // Chooses the intro: a 6-second camera path that opens the info panel when it ends, or the
        // info panel right away.
        if (cutsceneManager.scene[getQuestID()].isCutscene)
		{
			StartCoroutine(StartCutScene(6));
			
		}
		else
		{
            EnableStartInfoPanel(PlayerPrefs.GetInt("Quest"));
        }

        // myfunctions is assigned only after the coroutine above has started; StartCutScene calls
        // GetComponent itself rather than reading this field.
        myfunctions = GetComponent<UsefulFunctions>();
        questId = PlayerPrefs.GetInt("Quest");

		if(myfunctions)
		{
			detectfloor = myfunctions.floorDetector;
		}
		playerHandler = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHandler>();
		
		// Quests 0 to 4 keep the auto-move button; from quest 5 on it is hidden.
		if( questId > 4)
		{
			UiManager.Instance.autoMovingButton.gameObject.SetActive(false);
		}
        
	}

	/// <summary>
	/// Each ShowAd coroutine waits 1.5 seconds of scaled time and then requests one interstitial
	/// placement, so the request comes after the success cutscene has begun.
	/// </summary>
	IEnumerator ShowAd1(){
		yield return new WaitForSeconds (1.5f);
		ConsoliAds.Instance.ShowInterstitial (6);
	}

	IEnumerator ShowAd2(){	
		yield return new WaitForSeconds (1.5f);
		ConsoliAds.Instance.ShowInterstitial (7);
	}

	IEnumerator ShowAd3(){
		yield return new WaitForSeconds (1.5f);
		ConsoliAds.Instance.ShowInterstitial (8);
	}

	IEnumerator ShowAd4(){
		yield return new WaitForSeconds (1.5f);
		ConsoliAds.Instance.ShowInterstitial (9);
	}

	IEnumerator ShowAd5(){
		yield return new WaitForSeconds (1.5f);
		ConsoliAds.Instance.ShowInterstitial (10);
	}

	// Update is called once per frame
	void Update () {
		
		// On Android the back button arrives as Escape; either branch flips the pause panel and
		// time scale, and pauseToggle records which state comes next.
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
		{
			if (pauseToggle)
			{
				Time.timeScale = 1;
				UiManager.Instance.PausePanel.gameObject.SetActive(false);
			}
			
			else
			{
				Time.timeScale = 0;
				UiManager.Instance.PausePanel.gameObject.SetActive(true);
			}
			
			pauseToggle = !pauseToggle;
		}
		
		else if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (pauseToggle)
			{
				Time.timeScale = 1;
				UiManager.Instance.PausePanel.gameObject.SetActive(false);
			}
			
			else
			{
				Time.timeScale = 0;
				UiManager.Instance.PausePanel.gameObject.SetActive(true);
			}
			
			pauseToggle = !pauseToggle;
		}

		
		
		// Pressing S marks the level as won, which the chain below handles in this same frame.
		if (Input.GetKeyDown (KeyCode.S))
		{
			isSuccess = true;
			
		}	

		// pause is set on every Escape press, including a press that resumes.
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			
			pause = true;
		
		}
	
		// Each branch clears isSuccess in the same frame, so a success runs questSuccessfull and
		// queues its ad only once. Ad coroutines cycle by quest id: quests 0, 5 and 10 use ShowAd1,
		// and quest 7 uses ShowAd3, which shows placement 8.
		if(questId == 0 && isSuccess)
		{
			print ("Addlevel1");
            if (detectfloor) {
            	detectfloor.GetComponent<DetectObject_Floor>().enabled  = false;
            }
			questSuccessfull();
			isSuccess = false;
			StartCoroutine(ShowAd1());
		}

		else if(questId == 1 && isSuccess)
		{
			print ("Addlevel2");
            if (detectfloor) {
            	detectfloor.GetComponent<DetectObject_Floor>().enabled  = false;
            }
			startQuest 				=  false;
			questSuccessfull();
			isSuccess = false;
			StartCoroutine(ShowAd2());
		}

		else if(questId == 2 && isSuccess)
		{
			print ("Addlevel3");
            if (detectfloor) {
            	detectfloor.GetComponent<DetectObject_Floor>().enabled  = false;
            }
			startQuest 				=  false;
			questSuccessfull();
			isSuccess = false;
			StartCoroutine(ShowAd3());
            
		}

		else if (questId == 3 && isSuccess)
		{
            if (detectfloor) {
            	detectfloor.GetComponent<DetectObject_Floor>().enabled  = false;
            }
			print ("Addlevel4");
			startQuest 				=  false;
			questSuccessfull();
			isSuccess = false;
            // Quests 3, 7 and 11, the same ones for which StartOk calls EnableTimer, also store
            // Bonus as 1.
            PlayerPrefs.SetInt("Bonus", 1);
            StartCoroutine(ShowAd4());
		}

        else if (questId == 4 && isSuccess)
        {
            if (detectfloor) {
            	detectfloor.GetComponent<DetectObject_Floor>().enabled  = false;
            }
			print ("Addlevel5");
			startQuest 				=  false;
			questSuccessfull();
			isSuccess = false;
			StartCoroutine(ShowAd5());
        }

        else if (questId == 5 && isSuccess)
        {
            if (detectfloor) {
            	detectfloor.GetComponent<DetectObject_Floor>().enabled  = false;
            }
			print ("Addlevel6");
			startQuest 				=  false;
			questSuccessfull();
			isSuccess = false;
			StartCoroutine(ShowAd1());
        }
        else if (questId == 6 && isSuccess)
        {
            if (detectfloor) {
            	detectfloor.GetComponent<DetectObject_Floor>().enabled  = false;
            }
			print ("Addlevel7");
			startQuest 				=  false;
			questSuccessfull();
			isSuccess = false;
			StartCoroutine(ShowAd2());
        }
        else if (questId == 7 && isSuccess)
        {
            if (detectfloor) {
            	detectfloor.GetComponent<DetectObject_Floor>().enabled  = false;
            }
			print ("Addlevel8");
			startQuest 				=  false;
			questSuccessfull();
			isSuccess = false;
            PlayerPrefs.SetInt("Bonus", 1);
			StartCoroutine(ShowAd3());
        }
        else if (questId == 8 && isSuccess)
        {
            if (detectfloor) {
            	detectfloor.GetComponent<DetectObject_Floor>().enabled  = false;
            }
			print ("Addlevel9");
			startQuest 				=  false;
			// From quest 8 on, each branch also clears allowTimer.
			allowTimer				= false;
			questSuccessfull();
			isSuccess = false;
			StartCoroutine(ShowAd4());
        }
        else if (questId == 9 && isSuccess)
        {
			if (detectfloor) {
            	detectfloor.GetComponent<DetectObject_Floor>().enabled  = false;
            }
			print ("Addlevel10");
			startQuest 				=  false;
			allowTimer				= false;
			questSuccessfull();
			isSuccess = false;
			StartCoroutine(ShowAd5());
        }
        else if (questId == 10 && isSuccess)
        {
            if (detectfloor) {
            	detectfloor.GetComponent<DetectObject_Floor>().enabled  = false;
            }
			print ("Addlevel11");
			startQuest 				=  false;
			allowTimer				= false;
			questSuccessfull();
			isSuccess = false;
			StartCoroutine(ShowAd1());
        }
        else if (questId == 11 && isSuccess)
        {
            if (detectfloor) {
            	detectfloor.GetComponent<DetectObject_Floor>().enabled  = false;
            }
			print ("Addlevel12");
			startQuest 				=  false;
			allowTimer				= false;
			questSuccessfull();
			isSuccess = false;
            PlayerPrefs.SetInt("Bonus", 1);
			StartCoroutine(ShowAd2());
        }

        else if (questId == 12 && isSuccess)
        {
            if (detectfloor) {
            	detectfloor.GetComponent<DetectObject_Floor>().enabled  = false;
            }
			print ("Addlevel13");
			startQuest 				=  false;
			allowTimer				= false;
			questSuccessfull();
			isSuccess = false;
			StartCoroutine(ShowAd3());
        }
        else if (questId == 13 && isSuccess)
        {
            if (detectfloor) {
            	detectfloor.GetComponent<DetectObject_Floor>().enabled  = false;
            }
			print ("Addlevel14");
			startQuest 				=  false;
			allowTimer				= false;
			questSuccessfull();
			isSuccess = false;
			StartCoroutine(ShowAd4());
        }
        else if (questId == 14 && isSuccess)
        {
            if (detectfloor) {
            	detectfloor.GetComponent<DetectObject_Floor>().enabled  = false;
            }
			print ("Addlevel15");
			startQuest 				=  false;
			allowTimer				= false;
			questSuccessfull();
			isSuccess = false;
			StartCoroutine(ShowAd5());
        }

       
    }
    

	IEnumerator WaitNotifier() 
	{
		// Yields for zero seconds, which still resumes no earlier than the next frame.
		yield return new WaitForSeconds(0f);
	}

	public bool questStarted()
	{
		
		return startQuest;
	}

	/// <summary>
	/// SendMessage reaches every component on the tagged Player that defines DisableController,
	/// then the success camera sequence starts.
	/// </summary>
	public void questSuccessfull()
	{
		GameObject.FindGameObjectWithTag("Player").SendMessage("DisableController");

        StartCoroutine(SuccessCutscene(4f));
       
    }

    /// <summary>
    /// Records the current quest through CLProgress, then re-reads the stored value: 15 or more is
    /// reset to 0 and any lower value is written back as is. It then loads the scene one build
    /// index below the active one, so the build order must keep that scene directly before this
    /// one.
    /// </summary>
    public void questProgression()
    {
		GetComponent<CLProgress> ().updateLevel ("Quest", PlayerPrefs.GetInt ("Quest"));
        int quest = PlayerPrefs.GetInt("Quest");
				
		if (quest < 15)
		{
			PlayerPrefs.SetInt("Quest", quest);
		}
		else if (quest >= 15 || quest < 0) 
		{	
			PlayerPrefs.SetInt("Quest", 0);
		}
	
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }

    /// <summary>
    /// With celebration true it waits 2 seconds, raises celebrate and plays the success sound, then
    /// clears celebrate after delay, which is 0, so celebrate lasts about one frame; the success
    /// box appears 4 seconds later.
    /// </summary>
    IEnumerator QuestSuccessRoutine()
	{
		float delay = 0;
		if(celebration)
		{
			yield return new WaitForSeconds(2f);
			celebrate = true;
			if (successSound)
			{
				GetComponent<AudioSource>().PlayOneShot(successSound, 0.8f);
			}
			yield return new WaitForSeconds(delay);
			celebrate = false;
		} 
			yield return new WaitForSeconds(4f);

			showSuccessBox();
			
	}

	public void startNext()
	{
		skipvalue = 0;
		questProgression();
	}
	/// <summary>
	/// ScoreText must be assigned in the Inspector, since Start calls this.
	/// </summary>
	public void ShowScore (int score)
	{
		ScoreText.text =""+score;
	}
	/// <summary>
	/// Adds to the running total, saves it and refreshes the label; for example, 120 plus 30 stores
	/// and shows 150.
	/// </summary>
	public void UpdateScore (int scr )
	{
		TotalScore = TotalScore + scr;
		PlayerPrefs.SetInt ("TotalScore", TotalScore);
		ScoreText.text =""+TotalScore;
		
	}
	
	/// <summary>
	/// The first failure after a reset opens the fail panel 1 second later via Invoke; later
	/// failures show the skip panel at once.
	/// </summary>
	public void GameOver()
	{
		if (failureSound)
		{
			GetComponent<AudioSource>().PlayOneShot(failureSound);			
		}
        if(skipvalue == 0)
        {
            Invoke("showGameOver", 1f);
            skipvalue++;
        }
        else
        {
            UiManager.Instance.skipPanel.gameObject.SetActive(true);
        }
	}
	public void SkipNo(){		
		UiManager.Instance.skipPanel.gameObject.SetActive(false);
		UiManager.Instance.failPanel.gameObject.SetActive(true);
	}
	/// <summary>
	/// Moves on the same way as startNext but leaves skipvalue unchanged.
	/// </summary>
	public void SkipWatchVideo()
	{
		
		questProgression();
	}
	

	/// <summary>
	/// Waits 4 seconds, plays the fail panel's close animation, waits 1 more second, then loads
	/// MainScene by name.
	/// </summary>
	IEnumerator WaitForGameOver() 
	{
		
		yield return new WaitForSeconds(4f);
		UiManager.Instance.failPanel.GetComponent<Animation> ().Play ("GameOver_Close");
		yield return new WaitForSeconds(1f);
		Application.LoadLevel("MainScene");			
	}
    
	public void setQuestID(int questId)
	{
		this.questId = questId;
		getQuest(questId);
	}

	public int getQuestID()
	{
		return questId;
	}

	/// <summary>
	/// Also resets carMission to false and celebration to true, so these flags start from the same
	/// values each time a quest is chosen.
	/// </summary>
	void DisableLvlsAssets()
	{
		foreach(GameObject go in lvlAssets)
		{
			go.SetActive(false);
		}
		carMission = false;
		celebration = true;

	}
	
	/// <summary>
	/// questId must be a valid index into lvlAssets, or this throws.
	/// </summary>
	public void EnableCurrentLvlAssets(int questId)
	{
		lvlAssets[questId].SetActive(true);
	}

	public Transform GetPlayerTransform(int quest)
	{
		return lvlSpawnPositions[quest].transform;
	}

	/// <summary>
	/// Disabling everything first means the chosen level ends up as the only active asset group.
	/// </summary>
	public void getQuest(int questId)
	{
		DisableLvlsAssets();
		EnableCurrentLvlAssets(questId);
	}

	/// <summary>
	/// Counts down one step, waits one second, then sets allowTimer; it does not restart itself, so
	/// each further tick needs another StartCoroutine call.
	/// </summary>
	IEnumerator timer()
	{
		timerCount--;
		yield return new WaitForSeconds(1);
		allowTimer = true;
		
	}

	public  void consumed(string targetName) 
    {

    }

    public void targetKilled(GameObject deadtarget)
    {
        string targetName = deadtarget.name;
    }

    public string[] getTargets() 
    {
		return target;
    }
    public int[] getTargetsAmount() 
    {
		return Amount;
    }
    /// <summary>
    /// Opens the pause panel only if it is not already open and time is running; otherwise it
    /// closes the panel. While time is already stopped, for example under the start info panel, a
    /// call takes the closing branch and sets time scale to 1.
    /// </summary>
    public void PauseMenu()
    {
		if (!showWindow && Time.timeScale != 0)
		{
			ConsoliAds.Instance.ShowInterstitial (3);
			Time.timeScale = 0;
			showWindow = true;
			Screen.lockCursor = false;
			pause = true;
			UiManager.Instance.PausePanel.gameObject.SetActive(true);
			UiManager.Instance.EnableGuiForCutscene ();
		}
		else
		{
			showWindow = false;
			Time.timeScale = 1;
			Screen.lockCursor = true;
			pause = false;
			UiManager.Instance.PausePanel.gameObject.SetActive(false);
		}
    }
	
	/// <summary>
	/// Unlike the closing branch of PauseMenu, this also calls DisableGuiForCutscene.
	/// </summary>
	public void Resume()
	{
		showWindow = false;
		Time.timeScale = 1;
		Screen.lockCursor = true;
		pause = false;
		UiManager.Instance.PausePanel.gameObject.SetActive(false);
		UiManager.Instance.DisableGuiForCutscene ();
	}
 
	/// <summary>
	/// Time.timeScale is global and persists across scene loads, so it is reset here after
	/// startNext queues the next scene.
	/// </summary>
	public void RateUs()
	{	
		Application.OpenURL (("market://details?id="+Constants.PACKAGE_NAME));
		UiManager.Instance.rateUsPanel.gameObject.SetActive(false);
		startNext();
		Time.timeScale = 1;
	}
	/// <summary>
	/// Loads the scene one build index below, like questProgression, but without recording
	/// progress.
	/// </summary>
	public void Restart()
    { 
		ConsoliAds.Instance.ShowInterstitial (4);
		PlayerPrefs.SetString("Scene","MainScene");
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }
	
	public void Revive()
	{
		UiManager.Instance.failPanel.gameObject.SetActive(false);
	}
	public void showGameOver()
	{
		// Time is slowed to 0.001 rather than stopped, so scaled-time waits still advance, only
		// very slowly.
		Time.timeScale = 0.001f;
		UiManager.Instance.failPanel.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Saves the current quest id and loads the scene two build indices below the active one.
	/// </summary>
	public void Home()
    {
		ConsoliAds.Instance.ShowInterstitial (5);
		skipvalue = 0;
		PlayerPrefs.SetInt("Quest", getQuestID());
		Destroy(player);
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 2);
    }
	/// <summary>
	/// Unlike Home, this records progress through CLProgress and loads the scene asynchronously.
	/// </summary>
	public void HomeSuccess()
	{
        ConsoliAds.Instance.ShowInterstitial(5);
        GetComponent<CLProgress>().updateLevel("Quest",PlayerPrefs.GetInt("Quest"));
        Destroy(player);
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex - 2);
	}

    /// <summary>
    /// Stops time until StartOk or another resume sets it back, and shows the quest's text from
    /// lvlStatements.
    /// </summary>
    public void EnableStartInfoPanel(int quest)
    {
        Time.timeScale = 0;
        UiManager.Instance.StartInfoPanel.gameObject.SetActive(true);
		UiManager.Instance.StartInfoPanel.GetComponentInChildren<TextMeshProUGUI> ().text = lvlStatements[quest];
		
    }

	/// <summary>
	/// WaitForSeconds counts scaled time, so the button stays hidden for as long as time scale is
	/// 0.
	/// </summary>
	IEnumerator showOk(){
		UiManager.Instance.startOk_btn.gameObject.SetActive(false);
		yield return new WaitForSeconds(2f);
		UiManager.Instance.startOk_btn.gameObject.SetActive(true);
	}


    /// <summary>
    /// Called after the info panel. It starts the vehicle, then adds behaviour by saved quest
    /// index: auto-move plus the level-5 enemy car for quest 4, the timer for 3, 7 and 11, enemy
    /// cars for 5 and 6, and auto-move alone for 10.
    /// </summary>
    public void StartOk()
    {
		ConsoliAds.Instance.ShowInterstitial (12);
		
		UiManager.Instance.StartInfoPanel.gameObject.SetActive(false);
        
		// Looked up again if Start has not yet set it.
		if(playerHandler == null)
		{
			playerHandler = FindObjectOfType<PlayerHandler>();
		}
		playerHandler.StartVehicle();
		
		if(PlayerPrefs.GetInt("Quest") == 4)
		{
			SceneVehicleSpawner.Instance.AutoMoveOnOff();
			myfunctions.EnableEnemyCarControls (myfunctions.lvl5EnemyCar);
		}
		else if(PlayerPrefs.GetInt("Quest") == 3 || 
				PlayerPrefs.GetInt("Quest") == 7 || 
				PlayerPrefs.GetInt("Quest") == 11 )
				{
					GetComponent<UsefulFunctions>().EnableTimer();
				}

		else if(PlayerPrefs.GetInt("Quest") == 5)
		{
			myfunctions.EnableEnemyCarControls (myfunctions.lvl6EnemyCar);
		}
		else if(PlayerPrefs.GetInt("Quest") == 6)
		{
			myfunctions.EnableEnemyCarControls (myfunctions.lvl7EnemyCar);
		}
		else if(PlayerPrefs.GetInt("Quest") == 10)
		{
			SceneVehicleSpawner.Instance.AutoMoveOnOff();
		}
		
        Time.timeScale = 1;
        UiManager.Instance.DisableGuiForCutscene();
    }
     
	public void showSuccessBox()
	{
		UiManager.Instance.successPanel.gameObject.SetActive(true);
	}

	/// <summary>
	/// Time scale is set to 1 before the scene changes, because it carries over to the next scene.
	/// </summary>
	public void hideSuccessStartNext()
	{
		Time.timeScale = 1;
		UiManager.Instance.successPanel.gameObject.SetActive(false);
		UiManager.Instance.rateUsPanel.gameObject.SetActive(false);
		startNext();
	}

    public void CloseInfoPanel()
	{
		Time.timeScale = 1;
		UiManager.Instance.LevelInfoPanel.gameObject.SetActive(false);
		
	}

	/// <summary>
	/// Shows the same lvlStatements entry as the start panel, indexed by the current quest id.
	/// </summary>
	public void OpenInfoPanel()
	{
       		this.Joystick.gameObject.SetActive(false);
		UiManager.Instance.LevelInfoPanel.gameObject.SetActive(true);
		UiManager.Instance.LevelInfoPanel.GetComponentInChildren<TextMeshProUGUI> ().text = lvlStatements[getQuestID()];
	}

	public void RateusPanel()
	{
		UiManager.Instance.rateUsPanel.gameObject.SetActive (true);
	}
	public void ResumeRateusFailed()
	{
		UiManager.Instance.rateUsPanel.gameObject.SetActive (false);
		
	}
	
	public void ButtonClickSound()
	{
		GetComponent<AudioSource>().PlayOneShot(soundTouch, 0.55f);
	}
    #region  COROUTINES

    /// <summary>
    /// Stops the vehicle and plays the quest's camera path for wait seconds, then hides it, opens
    /// the start info panel (which freezes time) and calls SetArrowTarget.
    /// </summary>
    IEnumerator StartCutScene(float wait)
	{
		int currentQuest = PlayerPrefs.GetInt("Quest");
		if(playerHandler == null)
		{
			playerHandler = FindObjectOfType<PlayerHandler>();
		}
		playerHandler.StopVehicle();
		UiManager.Instance.EnableGuiForCutscene();
		cutsceneManager.strtCutCam.SetActive(true);
		
		cutsceneManager.scene[currentQuest].cameraPath.SetActive(true);
   		yield return new WaitForSeconds(wait);
		cutsceneManager.strtCutCam.SetActive(false);
		cutsceneManager.scene[currentQuest].cameraPath.SetActive(false);
		EnableStartInfoPanel(currentQuest);
		GetComponent<UsefulFunctions>().SetArrowTarget();
		
	}

    /// <summary>
    /// The success sound and the animated camera start together, particles appear after wait
    /// seconds, and 1.5 seconds later the camera and animator turn off and the success panel opens;
    /// with the 4 seconds passed from questSuccessfull, that is 5.5 seconds in.
    /// </summary>
    IEnumerator SuccessCutscene(float wait)
    {
        GetComponent<AudioSource>().PlayOneShot(successSound);
        // Re-finds the camera by tag when the current reference has no Camera component.
        if (!successCam.GetComponent<Camera>())
        {
            successCam = GameObject.FindGameObjectWithTag("successCam");
        }
        successCam.GetComponent<Camera>().enabled = true;
        print(successCam.name);
       
        successCam.GetComponent<Animator>().enabled = true;
        
        yield return new WaitForSeconds(wait);
        celebrationParticles.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        successCam.GetComponent<Camera>().enabled = false;
        successCam.GetComponent<Animator>().enabled = false;
        UiManager.Instance.successPanel.gameObject.SetActive(true);
        

    }

    #endregion

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for an unset key, so the tutorial button shows until a non-zero
    /// tutorial value is stored.
    /// </summary>
    public void nextTutorial(int index)
	{
		if(PlayerPrefs.GetInt("tutorial") == 0)
		{
			UiManager.Instance.ShowTutorialButtonWithIndex(index);
		}
		else
		{
			return;
		}
		
	}
}
