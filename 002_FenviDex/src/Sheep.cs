using UnityEngine;

/// <summary>
/// The sheep a unit is turned into by a polymorph buff: the sheep model (which carries this
/// component) is put under the unit, and the unit's own body is hidden while it lives. Setting
/// mustDestroy ends the polymorph on the next frame and gives the body back.
/// </summary>
public class Sheep : MonoBehaviour
{
    public bool mustDestroy;

    UnitBase owner;

    void Start()
    {
        owner = transform.parent != null ? transform.parent.GetComponent<UnitBase>() : null;
        if (owner != null)
            owner.SetSmrEnable(false);
    }

    void Update()
    {
        if (mustDestroy)
            Destroy(gameObject);
    }

    void OnDestroy()
    {
        if (owner != null)
            owner.SetSmrEnable(true);
    }
}
