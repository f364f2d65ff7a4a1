/*
 * Samples a smoothed frame rate for the first 20 seconds of unscaled time, then decides once. If
 * the rate is below 30 and PageMgr.obj exists, it lowers the graphic option and posts a system
 * message; either way it then removes itself.
 */
using UnityEngine;

public class AutoQuality : MonoBehaviour
{
    private float deltaTime = 0.0f;
    static float CHECK_TIME = 20;

    float timeStartCheck = 0;

    void Awake()
    {
        GameDebug.Log("Start Auto Quality..");
    }

    void Update()
    {
        if (timeStartCheck == 0)
        {
            timeStartCheck = Time.unscaledTime;
        }
        // Exponential moving average with factor 0.02. deltaTime starts at 0, so early fps
        // readings are huge, and the 20-second wait lets the average settle first.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.02f;

        float fps = 1.0f / deltaTime;

        float timeFromStart = Time.unscaledTime - timeStartCheck;

        if (timeFromStart > CHECK_TIME)
        {
            // 开完黑箱
            if (fps < 30 && PageMgr.obj)
            {
                // Below 20 fps gives level 0 and graphic option 3; 20 to 30 fps gives level 1 and
                // option 2.
                int level = fps < 20 ? 0 : 1;
                SelectOption.ChangeOption(JOptionInfo.EOptionType.Graphic, 3 - level);
                string sLevel = STR.Get(level == 0 ? "UI0913" : "UI0914");
                PageMgr.AddSystemMessage(STR.Get("UI0912", sLevel), string.Empty, string.Empty, string.Empty);
            }

            Destroy(this);
        }
    }
}
