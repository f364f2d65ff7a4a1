using UnityEngine;

/// <summary>
/// Way point placed in a field scene for the hero's auto move. World collects them all and sorts
/// them by Index (AutoPointComparer), then walks the hero to the nearest one ahead.
/// </summary>
public class FieldAutoPoint : MonoBehaviour
{
    public int Index;

    /// <summary>The point on the ground plane: world x and z.</summary>
    public Vector2 GetVector2()
    {
        Vector3 pos = transform.position;
        return new Vector2(pos.x, pos.z);
    }
}
