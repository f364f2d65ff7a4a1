// The scene of the blood brothers: the blood city XueMeng_01, its roots made in code as
// Scenes.cs makes the others.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The blood city: a gate as the town's (its camera, SceneInitUI XueMeng_01: MainUI, whose PageGate,
        /// in the blood city, makes only the NPCs of Npcbase_config marked isShowInBlood) and the birth
        /// point, where CityPlayer stands in the blood city before its model is made.
        /// </summary>
        static void XueMeng()
        {
            ContentsGate(SceneInitUI.EnumSceneName.XueMeng_01);
            Object.FindObjectOfType<CityBirthPoint>().transform.position = new Vector3(7.54f, 0.32f, 4.62f);
        }
    }
}
