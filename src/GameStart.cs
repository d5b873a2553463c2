using UnityEngine;
using UnityEngine.SceneManagement;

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
        UI.PreloadPage("sc_debrief");
        UI.PreloadPage("sc_shop");
        DontDestroyOnLoad(UI.Get("sc_debrief"));
        DontDestroyOnLoad(UI.Get("sc_shop"));
        DontDestroyOnLoad(FPI.pointer);
        UI.GetButton("bt_GoToShopInDebrief").SetInvoke(delegate { FPI.inst.GotoShopFromGameplayInDebrief(); });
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
