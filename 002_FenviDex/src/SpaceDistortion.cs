using UnityEngine;

/// <summary>
/// Heat-haze pass of the battle camera. Effect pieces marked distortion render on layer 11 into
/// the child camera "Distortion"; that camera only runs while at least one such piece lives.
/// Each piece calls Use when made and EndUse when destroyed; obj is the one instance.
/// </summary>
public class SpaceDistortion : MonoBehaviour
{
    public static SpaceDistortion obj;

    int users;
    GameObject objDistortion;

    void Awake()
    {
        obj = this;
        Transform tr = transform.Find("Distortion");
        if (tr != null)
        {
            objDistortion = tr.gameObject;
            objDistortion.SetActive(false);
        }
    }

    void OnDestroy()
    {
        if (obj == this)
            obj = null;
    }

    public void Use()
    {
        users++;
        if (users == 1 && objDistortion != null)
            objDistortion.SetActive(true);
    }

    public void EndUse()
    {
        if (users == 0)
            return;
        users--;
        if (users == 0 && objDistortion != null)
            objDistortion.SetActive(false);
    }
}
