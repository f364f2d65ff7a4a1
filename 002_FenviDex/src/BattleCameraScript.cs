/*
 * Moves the camera into an end-of-battle view. SetFinishCamera yaws the camera relative to the
 * target, records the start pose and fixed offsets, and hides mesh renderers near the camera's
 * path. Update then blends position and rotation linearly from that pose by the offsets over dur
 * seconds.
 */
using UnityEngine;

public class BattleCameraScript : MonoBehaviour
{
    bool playing = false;
    float duration;
    float startTime;
    Vector3 tempPos = Vector3.one;
    Vector3 tempRot = Vector3.one;
    Vector3 curPos = Vector3.one;
    Vector3 curRot = Vector3.one;

    // Update is called once per frame
    void Update()
    {
        if (playing)
        {
            // Progress runs linearly from 0 and is clamped at 1; reaching exactly 1 applies the
            // full offset and stops playback.
            float fProcess = (Time.timeSinceLevelLoad - startTime) / duration;
            fProcess = fProcess > 1.0f ? 1.0f : fProcess;
            transform.localRotation = Quaternion.Euler(curRot + tempRot * fProcess);
            transform.localPosition = curPos + tempPos * fProcess;
            if (fProcess == 1.0f)
                playing = false;
        }
    }

    public void SetFinishCamera(Transform targetTar, float dur)
    {
        duration = dur;
        playing = true;
        startTime = Time.timeSinceLevelLoad;
        curPos = transform.localPosition;
        curRot = transform.eulerAngles;
        tempPos = new Vector3(1.0f, -7.4f, 2.0f);
        tempRot = new Vector3(-38.5f, -1.08f, 2.6f);
        // Yaw becomes the target's yaw minus 170 degrees, keeping pitch and roll. curRot is read
        // again afterwards so the blend starts from this new yaw.
        transform.eulerAngles =
            new Vector3(transform.eulerAngles.x, targetTar.eulerAngles.y - 170, transform.eulerAngles.z);
        curRot = transform.eulerAngles;


        Vector3 vAvg = (targetTar.localPosition + curPos) / 2;
        float fSpaceRound = (targetTar.localPosition - curPos).magnitude / 2;
        // Bounds takes a full size, so each half-width is a quarter of the camera-to-target
        // distance. A distance of 8 gives size 4, reaching 2 in each direction from the midpoint.
        Bounds bCamPos = new Bounds(vAvg, new Vector3(fSpaceRound, fSpaceRound, fSpaceRound));
        MeshRenderer[] mrFinds = FindObjectsOfType<MeshRenderer>();
        foreach (var mr in mrFinds)
        {
            // Renderers that are already disabled are skipped, and those whose object name starts
            // with "Tile" always stay visible.
            if (mr.enabled == false) continue;
            if (!mr.gameObject.name.StartsWith("Tile"))
            {
                if (mr.GetComponent<MeshRenderer>().bounds.Intersects(bCamPos))
                    mr.enabled = false;
            }
        }
    }
}
