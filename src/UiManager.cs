/*
 * Switches the in-game interface between gameplay, cutscene, bonus-level and tutorial states by
 * toggling panels, buttons and canvases assigned in the inspector. Other scripts reach the scene's
 * one instance through a lazily resolved singleton. When a cutscene ends, the saved "Quest" and
 * "isTutorial" values in PlayerPrefs decide whether the tutorial starts or the normal controls
 * return. Each ShowTutorialButtonWithIndex call advances the tutorial one step, and reaching the
 * last button calls DisableTutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class UiManager : MonoBehaviour {
private static UiManager _instance;
	[Header("Game Panels")]
	public RectTransform successPanel;
	public RectTransform failPanel;
	public RectTransform rateUsPanel;
	public RectTransform skipPanel;
	public RectTransform StartInfoPanel;
	public RectTransform LevelInfoPanel;
	public RectTransform PausePanel;
    public RectTransform increaseBatteryPanel;
    public RectTransform videoNotAvailPanel;
    public RectTransform increaseBatterySuccesPanel;
	[Header("Rcc canvas")]
	public Canvas rccCanvas;
    [Header("GameButtons")]
    public Button info_btn;
    public Button pause_btn;
    public Button startOk_btn;
    public Button respawnButton;
    public GameObject scoreBar;
    public GameObject TimeBar;
    public GameObject coinCollector;
    public Sprite automodeOnImage;
    public Sprite automodeOffImage;
    public Button autoMovingButton;
    public Slider speedControllerMixedMoode;
    public GameObject btn;
    [Header("For turorial")]
    public Button[] tutorialButons;
    public RectTransform[] tutorialPanels;
    public Canvas lvl1ObjCanvas;
   
    //Singleton
    public static UiManager Instance
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed instance as null, so the scene
            // is searched again after a reload. The result stays null if no UiManager exists.
            if (_instance == null)
            {
                // Load it from the scene
                _instance = FindObjectOfType<UiManager>();
            }
            return _instance;
        }
    }
    public void EnableGuiForCutscene()
	{
        pause_btn.gameObject.SetActive(false);
        respawnButton.gameObject.SetActive(false);
		
		rccCanvas.enabled = false;
	}
	public void DisableGuiForCutscene()
	{
        
         // PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install with no saved quest
         // starts the tutorial at step 0 instead of showing the pause and respawn buttons.
         if (PlayerPrefs.GetInt("Quest") == 0 && PlayerPrefs.GetInt("isTutorial") == 0)
       {
           lvl1ObjCanvas.transform.gameObject.SetActive(true);
            HideTutorialButtons();
            HideTutorialPanels();
            ShowTutorialButtonWithIndex(0);
        }
      else
        {
            pause_btn.gameObject.SetActive(true);
            respawnButton.gameObject.SetActive(true);
        }
		rccCanvas.enabled = true;
        if(PlayerPrefs.GetInt("Quest") > 4)
        {
            autoMovingButton.gameObject.SetActive(false);
        }
    }
    public void EnableGuiForBonusLevel()
    {
        coinCollector.SetActive(true);
        TimeBar.SetActive(true);
        scoreBar.SetActive(false);
    }
    public void DisableGuiForBonusLevel()
    {
        coinCollector.SetActive(false);
        TimeBar.SetActive(false);
        scoreBar.SetActive(true);
       
    }
    void HideTutorialButtons()
    {
        foreach (Button button in tutorialButons)
        {
            button.gameObject.SetActive(false);
            // Every tutorial button is reset to the small 0.6 scale with its animation stopped, so
            // only the step marked later stands out.
            button.gameObject.GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0.6f, 0.6f);
            button.gameObject.GetComponent<Animator>().enabled = false;
        }
    }
    void HideTutorialPanels()
    {
        foreach(RectTransform rectTransform in tutorialPanels)
        {
            rectTransform.gameObject.SetActive(false);
        }
    }
    public void ShowTutorialButtonWithIndex(int index)
    {
        

        if (index <= tutorialButons.Length-1) {
            // Only the first persistent listener, set in the inspector, is switched on, so the
            // button needs at least one.
            tutorialButons[index].onClick.SetPersistentListenerState(0,UnityEngine.Events.UnityEventCallState.RuntimeOnly);
            tutorialButons[index].gameObject.GetComponent<RectTransform>().localScale = new Vector3(1.5f,1.5f,1.5f);
        }
        HideTutorialPanels();
        // With three buttons, index 1 turns off button 0's listener, shrinks it and starts its
        // animation, then shows buttons 0 and 1 and panel 1. Index 2 equals Length-1, so the
        // tutorial ends.
        if (index  != 0 && index <= tutorialButons.Length )
        {
            tutorialButons[index-1].onClick.SetPersistentListenerState(0,UnityEngine.Events.UnityEventCallState.Off);
            tutorialButons[index - 1].gameObject.GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0.6f, 0.6f);
            tutorialButons[index - 1].gameObject.GetComponent<Animator>().enabled = true;
        }
          if(index < tutorialButons.Length)
            {
            for (int i = 0; i <= index; i++)
            {
                tutorialButons[i].gameObject.SetActive(true);
            }
          }
          if(index < tutorialButons.Length)
        { tutorialPanels[index].gameObject.SetActive(true); }
        if(index == tutorialButons.Length-1)
        {
            DisableTutorial();
        }
    }
    public void DisableTutorial()
    {
       // Storing 1 makes later DisableGuiForCutscene calls skip the tutorial branch.
       PlayerPrefs.SetInt("isTutorial", 1);
       pause_btn.gameObject.SetActive(true);
        respawnButton.gameObject.SetActive(true);
    }
}
