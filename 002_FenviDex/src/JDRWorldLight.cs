/*
 * Drives scene lighting effects through one shared camera and the world view's main light.
 * StartDark hides every layer but 8 for a time span. Each UpdateLight call matches the camera's
 * clear mode to its mask and restores the sky once the span ends. It then averages active light
 * events into the main light intensity, where each LightEvent holds a target intensity and then
 * fades back to 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class JDRWorldLight
{
    float timeToDark = 0;
    /// <summary>
    /// Static, so every instance shares the camera taken by the most recent constructor.
    /// </summary>
    static FieldCamera cam;
    List<LightEvent> listLightEvt = new List<LightEvent>();

    float powMainLight = 0.75f;
    public JDRWorldLight()
    {
        cam = XSingleton<WorldView>.Singleton.MyCamera;
    }

    public void AddLightEvent(float intensity, float timeMainTain, float timeFade)
    {
        listLightEvt.Add(new LightEvent(intensity, timeMainTain, timeFade));
    }
    public void AddLightEvent(LightEvent ltEvt)
    {
        listLightEvt.Add(ltEvt);
    }

    public void StartDark(float timeLength, bool use_optimize = false)
    {
        if(use_optimize && XSingleton<WorldView>.Singleton.enable_optimize)
        {
            return;
        }
        // Only the first darkening since the last restore sets the black background; later calls
        // just move the deadline.
        if(timeToDark == 0)
        {
            cam.GetComponent<Camera>().backgroundColor = Color.black;
        }
        cam.GetComponent<Camera>().cullingMask = (1 << 8);
        timeToDark = Time.timeSinceLevelLoad + timeLength;

    }

    public void UpdateLight()
    {
        if(XSingleton<WorldView>.Singleton.Grid == null)
        {
            return;
        }
        if(RenderSettings.skybox)
        {
            // Layer 0 in the mask means normal view; without it the camera clears to solid color
            // so the black background shows.
            bool isDefault = ((cam.GetComponent<Camera>().cullingMask & 1) != 0);
            if(isDefault)
            {
                if(cam.GetComponent<Camera>().clearFlags == CameraClearFlags.SolidColor)
                {
                    cam.GetComponent<Camera>().clearFlags = CameraClearFlags.Skybox;
                }
            }
            else
            {
                if (cam.GetComponent<Camera>().clearFlags == CameraClearFlags.Skybox)
                {
                    cam.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
                }
            }
        }
        if ((timeToDark != 0 && timeToDark < Time.timeSinceLevelLoad))//超时恢复
        {
            cam.GetComponent<Camera>().backgroundColor = XSingleton<WorldView>.Singleton.ColorSky;
            // Mask 257 turns layer 0 back on alongside layer 8.
            cam.GetComponent<Camera>().cullingMask = (1 << 8) + 1;
            timeToDark = 0.0f;
        }

        if (listLightEvt.Count == 0)
        {
            return;
        }
        List<LightEvent> listDel = new List<LightEvent>();
        int activeNum = 0;
        float intensityAll = 0;
        foreach (LightEvent evt in listLightEvt)
        {
            float intensity = evt.Get();
            // Events that have reached 1, including any created with intensity 1, are dropped; the
            // rest are averaged, so 0.5 and 1.5 give 1.0.
            if(intensity == 1)
            {
                listDel.Add(evt);
            }
            else
            {
                activeNum++;
                intensityAll += intensity;
            }
        }
        foreach(LightEvent evt2 in listDel)
        {
            listLightEvt.Remove(evt2);
        }

        float intensityApply = 1.0f;
        // With none active the factor is 1, so the pass that drops the last event resets the light
        // to 0.75 before the empty list ends further updates.
        if(activeNum > 0)
        {
            intensityApply = intensityAll / activeNum;
        }

        if(XSingleton<WorldView>.Singleton.MainLight)
        {
            XSingleton<WorldView>.Singleton.MainLight.intensity = (powMainLight * intensityApply);
        }

    }

    public  class LightEvent
    {
        float timeToFadeLength;
        float timeToMaintainLength;
        float timeToStart;
        float intensity = 1.0f;
        public LightEvent(float intensityTo, float timeMaintainTo,float timeFadeTo)
        {
            // Unscaled time keeps the effect running when Time.timeScale changes, unlike the
            // timeSinceLevelLoad deadline used by StartDark.
            timeToStart = Time.unscaledTime;
            timeToMaintainLength = timeMaintainTo;
            timeToFadeLength = timeFadeTo;
            intensity = intensityTo;
        }
        public float Get()
        {
            float delta = Time.unscaledTime - timeToStart;
            if (delta < timeToMaintainLength)
            {
                return intensity;
            }
            else
            {
                // A zero or negative fade length returns to 1 as soon as the hold ends.
                if (timeToFadeLength > 0.0f)
                {
                    delta -= timeToMaintainLength;
                    // Linear fade back to 1: intensity 0.2 with fade 2, one second into the fade,
                    // gives t 0.5 and 1 - 0.8 * 0.5 = 0.6.
                    float t = delta / timeToFadeLength;
                    if(t >= 1.0f)
                    {
                        return 1.0f;
                    }
                    else
                    {
                        return 1.0f + (intensity - 1.0f) * (1 - t);
                    }
                }
                else
                {
                    return 1.0f;
                }
            }
        }
    }
}
