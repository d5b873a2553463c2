using UnityEngine;
using UnityEngine.SceneManagement;
using GooglePlayGames;

/// <summary>
/// The game's start. It loads the save, builds the missions, puts up the front end ("Scenes/UI",
/// kept across scenes) and loads the gameplay scene, whose Cameraman starts the session
/// (GameMaster.SessionInitialize -> GameHelper.NewSession). The debrief's shop button opens the
/// shop, and the shop's play button plays again (GameMaster.Restart loads the gameplay scene
/// anew).
/// </summary>
public class GameStart : MonoBehaviour
{
    public static GameStart inst;

    public int runs;

    void Awake()
    {
        inst = this;
        DontDestroyOnLoad(gameObject);
        SaveObject.Get<Progress>();
        // Signed in, a cloud copy that is not behind the local save replaces it; otherwise the local save stays.
        PlayGamesPlatform.Activate();
        GooglePlayCloudSave.LoadCallback = SaveObject.LoadSaveString;
        GooglePlayCloudSave.FailCallback = delegate { };
        GooglePlayCloudSave.Instance.LoadFromCloud("save");
        GameHelper.SetupAdSpawnTime();
        var ui = (GameObject)Instantiate(Resources.Load("Scenes/UI"));
        ui.name = "UI";
        DontDestroyOnLoad(ui);
        // The scene is saved with its pages hidden.
        foreach (var page in ui.GetComponentsInChildren<UIPage>(true))
        {
            page.gameObject.SetActive(false);
        }
        FPM.StartMissions();
        // A pinata reward (the level's "RewardPinata" item) is opened in the run's debrief.
        GameMaster.caller.Listen("RewardPinata", delegate { GameMaster.playerStats.specialEvents.Add(SpecialEvent.UnlockPineapple); });
        UI.PreloadPage("sc_debrief");
        UI.PreloadPage("sc_shop");
        DontDestroyOnLoad(UI.Get("sc_debrief"));
        DontDestroyOnLoad(UI.Get("sc_shop"));
        DontDestroyOnLoad(FPI.pointer);
        UI.GetButton("bt_GoToShopInDebrief").SetInvoke(delegate { FPI.inst.GotoShopFromGameplayInDebrief(); });
        UI.PreloadPage("sc_debrief2");
        DontDestroyOnLoad(UI.Get("sc_debrief2"));
        // The New Game+ debrief has its own shop button.
        UI.Get("sc_debrief2").Find("allButtons/bt_GoToShopInDebrief").GetComponent<UIButton>().SetInvoke(delegate { FPI.inst.GotoShopFromGameplayInDebrief(); });
        UI.GetButton("bt_play").SetInvoke(delegate
        {
            UI.GetPage("sc_shop").Hide();
            GameMaster.Restart();
        });
        // The end comic strip's button goes to the shop.
        UI.PreloadPage("comicStrip_end1");
        DontDestroyOnLoad(UI.Get("comicStrip_end1"));
        UI.GetButton("bt_comicStripToShop").SetInvoke(delegate
        {
            UI.GetPage("comicStrip_end1").Hide();
            FPI.inst.GotoShopFromGameplayInDebrief();
        });
        LoadGameplay();
    }

    public void LoadGameplay()
    {
        runs++;
        SceneManager.LoadScene("Gameplay");
    }
}
