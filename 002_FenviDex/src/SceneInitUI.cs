/*
 * On Awake, picks a UI prefab name from the scene set in EScene, falling back to MainUI for scenes
 * without their own page. It then creates that prefab from UIContainer through
 * ContainerSys.ContainerMonitor and localizes its text.
 */
using UnityEngine;
using ClientStage;

public class SceneInitUI : MonoBehaviour
{
    public enum EnumSceneName
    {
        BattleScene,
        BattleTeam,
        BloodBrotherScene,      
        ContentsGate_Night02_D1,
        ContentsGate_Night02_N1,
        CreateAccount,
        DungeonGate,
        Home,
        JDRPagePlay,
        XueMeng_01,
    }
    public SceneInitUI.EnumSceneName EScene;

    void Awake()
    {
        string ui = string.Empty;
        if (EScene == EnumSceneName.BattleScene)
        {
            ui = "PageBattle";
        }
        else if (EScene == EnumSceneName.BattleTeam)
        {
            ui = "PageBattleTeam";
        }
        else if (EScene == EnumSceneName.JDRPagePlay)
        {
            ui = "PageJDRBattle";
        }
        else if (EScene == EnumSceneName.Home)
        {
            ui = "PageHome";
        }
        else if (EScene == EnumSceneName.DungeonGate)
        {
            ui = "DungeonGate";
        }
        else if (EScene == EnumSceneName.CreateAccount)
        {
            ui = "PageCreateAccount";
        }
        else
        {
            // BloodBrotherScene, both ContentsGate scenes and XueMeng_01 land here.
            ui = "MainUI";
        }

        GameObject obj = UIContainer.single.Get(ui);
        GameObject objIns = ContainerSys.ContainerMonitor.Instantiate<GameObject>(obj);
        // The instance takes the prefab's exact name.
        objIns.name = obj.name;

        // Passes the new instance's transform to Localization for text lookup.
        XSingleton<Localization>.Singleton.LocalizeText(objIns.transform);
    }
}
