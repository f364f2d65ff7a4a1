// The scenes of the team group: the arena's field. Their roots, made in code as Scenes.cs
// makes the others.
namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The arena's field (Info.arenaDunName): the level of Field(), whose hero and enemy start
        /// points place the two teams.</summary>
        static void FieldArena()
        {
            Field();
        }
    }
}
