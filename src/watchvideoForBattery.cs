/*
 * Offers a rewarded video that refills the player's energy. ShowIncreaseBatteryPopup freezes time
 * and opens the panel. watchVdieoForBattery plays ad slot 0 if it is available, or closes the
 * popup if it is not. The completion event then sets energy and switches to the success panel, and
 * ExitSuccessBatteryPanel closes that panel and restores time. Start loads the ad and subscribes
 * to the static event, and OnDestroy unsubscribes so a destroyed instance is not called.
 */
using UnityEngine;
using ConsoliDLL;

public class watchvideoForBattery : MonoBehaviour
{
    private string levelname;
    bool completed;
    // Start is called before the first frame update
    void Start()
    {
        ConsoliAds.Instance.LoadRewarded(0);
        ConsoliAds.onRewardedVideoAdCompletedEvent += onRewardedVideoCompleted;
    }
    void OnDestroy()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= onRewardedVideoCompleted;
    }
    public void watchVdieoForBattery()
    {
        if (ConsoliAds.Instance.IsRewardedVideoAvailable(0))
            ConsoliAds.Instance.ShowRewardedVideo(0);
         else
        {
            ifVideoNotWatchedForBattery();
        }
    }
    void onRewardedVideoCompleted()
    {
            ifVideoWatchedForBattery();
    }
    public void ifVideoNotWatchedForBattery()
    {
        ExitIncreaseBatteryPopup();
    }
    public void ifVideoWatchedForBattery()
    {
        // Sets energy to 50 rather than adding to it. Time stays frozen until the success panel is
        // closed.
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHandler>().totalEnergy = 50;
        UiManager.Instance.increaseBatteryPanel.gameObject.SetActive(false);
        UiManager.Instance.increaseBatterySuccesPanel.gameObject.SetActive(true);
    }
    public void ShowIncreaseBatteryPopup()
    {
        Time.timeScale = 0;
        UiManager.Instance.increaseBatteryPanel.gameObject.SetActive(true);
        UiManager.Instance.EnableGuiForCutscene();
    }
    public void ExitIncreaseBatteryPopup()
    {
        Time.timeScale = 1;
        UiManager.Instance.increaseBatteryPanel.gameObject.SetActive(false);
        UiManager.Instance.DisableGuiForCutscene();
    }
    public void ExitSuccessBatteryPanel()
    {
        Time.timeScale = 1;
        UiManager.Instance.increaseBatterySuccesPanel.gameObject.SetActive(false);
        UiManager.Instance.DisableGuiForCutscene();
    }

}
