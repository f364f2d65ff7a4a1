// The scenes of the modes group (the tower and modes): the tower's field. Their roots, made
// in code as Scenes.cs makes the others.
namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The tower floors' level (Dungeon 9001, 9002 Background): the level of Field(), whose hero
        /// and enemy start points place the two camps of the LocalGate battle.</summary>
        static void FieldTower()
        {
            Field();
        }
    }
}
