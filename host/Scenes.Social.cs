// The scenes of the social group: the guild dungeon's field. Its roots, made in code as
// Scenes.cs makes the others.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The guild dungeons' field (Dungeon 9601-9602's Background): the level of Field() with
        /// the party's start and the guild boss waiting (the one EnemyWait World's common boss
        /// start makes the boss at).
        /// </summary>
        static void FieldGuildDun()
        {
            Field();
            foreach (FieldEvent e in Object.FindObjectsOfType<FieldEvent>())
                if (e.event_category != FieldEvent.Category.StartHero) Object.DestroyImmediate(e.gameObject);
            Root<FieldEvent>("Boss", e =>
            {
                e.event_category = FieldEvent.Category.EnemyWait;
                e.enemy = FieldEvent.Enemy.Boss;
                e.die_for_finish = true;
                e.transform.position = new Vector3(11, 0, 8);
            });
        }
    }
}
