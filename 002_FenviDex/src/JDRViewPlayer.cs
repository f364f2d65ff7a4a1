/*
 * Runs a playback clock that trails a separately reported sync time. InitSyncFrame seeds both
 * clocks, SetSyncFrame moves the target, and each UpdateSyncFrame advances playback faster while
 * behind, never letting it lead the target by more than limitTime.
 */
using EngineCore.Simulater;
using JDRModel;
using Proto;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using EngineCore;
using TalnoTec.IXRANOWorld.Elements;
using TalnoTec;
using XNet.Libs.Utility;
using Mathf = UnityEngine.Mathf;

public class JDRViewPlayer
{
    /// <summary>
    /// Furthest playback may run ahead of SyncTime, and the lag beyond which SetSyncFrame logs.
    /// </summary>
    public const float limitTime = 0.396f;
    bool active = true;
    public float PlayTime { get; private set; }//回放过程
    public float PlayDeltaTime { get; private set; }//回放过程帧速度
    public bool IsTimeScale { get; set; }
    public float SyncTime { get; set; }
    public float timeScale { get; set; }
    public bool Active
    {
        get
        {
            return active;
        }
        set
        {
            active = value;
            // Turning the player on snaps playback straight to the sync time instead of letting it
            // catch up gradually.
            if(active)
            {
                PlayTime = SyncTime;
            }
        }
    }

    public void Clear()
    {
        PlaySequences.Clear();
    }


    public Queue<NotifySequence> PlaySequences { get; private set; }
    public JDRViewPlayer()
    {
        PlaySequences = new Queue<NotifySequence>();
        timeScale = 1.0f;
        IsTimeScale = true;
    }

    public void InitSyncFrame(float time)
    {
        PlayTime = time;
        SyncTime = time;
    }

    public void SetSyncFrame(float realTime)
    {
        SyncTime = realTime;
        var deltaTime = SyncTime - PlayTime;
        if (deltaTime > limitTime)
        {
            JDRDebug.Log(string.Format("Now:{0:0.00} SyncNow:{1:0.00} delta:{2:0.00}", PlayTime, SyncTime, deltaTime));
        }
    }

    public void UpdateSyncFrame(float deltaTime,out float pDeltaTime)
    {
        var target = SyncTime + limitTime;
        if (PlayTime >= target)
        {
            PlayDeltaTime = 0.0f;
            pDeltaTime = 0.0f;
            return;
        }
        var playTime = PlayTime;

        // Rate rises by 2 per second that playback lags SyncTime plus 0.1188, clamped to 0.8..10;
        // SyncTime 1.0 and PlayTime 0.5 give 1 + 0.6188 * 2 = 2.24.
        timeScale = Mathf.Clamp(1.0f+(SyncTime + 0.396f * 0.3f - PlayTime)*2.0f,0.8f, 10.0f);
        PlayTime += deltaTime * timeScale;
        // Clamping stops a long frame from overshooting, so PlayDeltaTime reports the step
        // actually taken.
        if (PlayTime >= target)
        {
            PlayTime = target;
        }
        PlayDeltaTime = PlayTime - playTime;
        pDeltaTime = PlayDeltaTime;
    }

    public override string ToString()
    {
        return string.Format("({0:0.0},{1:0.0},{2:0.00})",  PlayTime, SyncTime, timeScale);
    }
}

public class NotifySequence
{
    public float time;
    public ISerializerable notify;
}
