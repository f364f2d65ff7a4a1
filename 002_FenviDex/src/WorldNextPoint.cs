using UnityEngine;

/// <summary>
/// The way on to the next zone, for the hero's auto walk and its direction arrow. A zone is left
/// by its exit point and the next one (check_zone) entered by its entrance point (FieldGrid's
/// zone points); walking over the entrance road enters that zone.
/// </summary>
public partial class World
{
    /// <summary>
    /// The next point to walk to: the exit of the hero's zone while it has not been left yet
    /// (alreadyExitZone false), else the entrance of the next zone. False when every zone has been
    /// reached or the point is missing.
    /// </summary>
    public bool TryNextPoint(bool alreadyExitZone, out Vector2 pos)
    {
        bool exit;
        return _next_point(alreadyExitZone, out pos, out exit);
    }

    /// <summary>
    /// Whether the arrow to the next zone shows (the hero's zone is clear and a next point
    /// exists): next is where the hero walks now, after the point following it (or next again when
    /// nothing follows).
    /// </summary>
    public bool IsShowNextDir(out Vector2 next, out Vector2 after)
    {
        after = Vector2.zero;
        bool exit;
        if (listEnemyZone.Count > 0 || !_next_point(alreay_exit_zone, out next, out exit))
        {
            next = Vector2.zero;
            return false;
        }

        // After the exit of the zone comes the next entrance; after an entrance, the exit of the
        // zone it opens.
        if (!_zone_point(check_zone, exit, out after))
            after = next;
        return true;
    }

    bool _next_point(bool alreadyExitZone, out Vector2 pos, out bool exit)
    {
        pos = Vector2.zero;
        exit = false;
        if (grid == null || mainHero == null || IsLastZoneArrived())
            return false;

        if (!alreadyExitZone && _zone_point(mainHero.zone, false, out pos))
        {
            exit = true;
            return true;
        }
        return _zone_point(check_zone, true, out pos);
    }

    bool _zone_point(int zone, bool entrance, out Vector2 pos)
    {
        pos = Vector2.zero;
        if (zone < 0 || zone >= grid.idx_zone.Length / 4 || grid.idx_zone[zone * 4 + (entrance ? 0 : 2)] < 0)
            return false;
        pos = grid.GetZonePoint(zone, entrance);
        return true;
    }
}
