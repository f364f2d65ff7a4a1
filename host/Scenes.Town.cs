// The scenes of the town group: the bridge that loads a heavy scene, the account creation scene,
// the battle scene and the town gates (issue 10). Their roots, made in code as Scenes.cs makes the others.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The bridge between heavy scenes: the Bridge object, which loads Bridge.scene.</summary>
        static void BridgeScene()
        {
            Root<Bridge>("Bridge");
        }

        /// <summary>Account creation: its camera, the hero spawn point (StartHero) and the page (PageCreateAccount).</summary>
        static void CreateAccount()
        {
            Root<Camera>("Main Camera", c => c.tag = "MainCamera");
            new GameObject("StartHero");
            Root<SceneInitUI>("SceneInitUI", s => s.EScene = SceneInitUI.EnumSceneName.CreateAccount);
        }
    }
}
