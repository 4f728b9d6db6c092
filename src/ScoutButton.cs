using UnityEngine;

public class ScoutButton : MonoBehaviour
{
    public string missionId;
    public MapController mapController;
    /// <summary>
    /// Shared by every ScoutButton; once set, all buttons ignore clicks until any ScoutButton is
    /// destroyed.
    /// </summary>
    public static bool isGoLoading = false;
    
    private void OnClick()
    {
        if (isGoLoading)
            return;
        MonoSingleton<CollectionManager>.inst.UpdateCollectState();
        
        CityType ct = MonoSingleton<CityManager>.inst.CurrentCityType(missionId);
        MonoSingleton<CityManager>.inst.currentMissionId = missionId;
        
        // Only these four city types start the battle flow; PVP opens its popup instead, and any
        // other type just moves the map focus.
        if (ct == CityType.Boss || ct == CityType.IronMine || ct == CityType.Enemy ||
            ct == CityType.SuperBoss) {
            BattleManager.Inst.PrepareLocalBattle();
            Messenger.Broadcast("ScoutMission");
            StartCoroutine(Load());
            // Set after StartCoroutine, which has already run Load up to its first yield.
            isGoLoading = true;
        } else if (ct == CityType.PVP) {
            ExpeditionaryUnitManager.Inst.Conscription();
            MonoSingleton<PageController>.inst.ClickPvpPop();
        }
        mapController.MoveToFocus(transform, 0.5f);
        
        MapController.ScoutFocusName = missionId;
    }

    void OnDestroy()
    {
        // Clears the shared flag so that clicks are handled again.
        isGoLoading = false;
    }

    System.Collections.IEnumerator Load() {
        Messenger.Broadcast("FadeOutMusic");
        MonoSingleton<PageController>.inst.Freeze(true);
        // The page stays frozen for 0.7 seconds before the scene load is requested.
        yield return new WaitForSeconds(.7f);
        LoadingUtil._inst.LoadScene("FightUIScene");
        MonoSingleton<PageController>.inst.Freeze(false);
    }
}
