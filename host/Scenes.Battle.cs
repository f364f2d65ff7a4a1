// The battle scenes' roots (see Scenes.cs): JDRPagePlay is the battle page, its layout a bundle
// (uiprefabs/prefabs/jdrpageplay.prefab) made into the scene's one root object.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void PagePlay()
        {
            GameObject page = Object.Instantiate(UIContainer.single.Get("JDRPagePlay"));
            page.name = "JDRPagePlay";
        }
    }
}
