// The lineups' prefabs of the player's prefab table: the stages of the role lineup (PreFight3D's
// MangPrefight) and of the pet lineup (PetPreFight3D's manager), where a role or a pet is dropped
// on its place. A place is a solid object named by its number, as the drops' rays read it, tagged
// "role" with a collider, in front of the stage's camera (its blank part, looking ahead) and to
// the left of the lists in the middle of the screen; the stage stands away from the UI, whose
// small colliders lie around the origin. Art stays blank.
using System.Collections.Generic;
using UnityEngine;

namespace ConsolePlayer
{
    public static partial class Prefabs
    {
        static partial void RegisterLineups()
        {
            // The six places of the role lineup.
            Add<MangPrefight>(stage => stage.posTransform = Places(stage, 6));
            // The four places of the pet lineup.
            Add<PetPreFight3D>(stage => stage.posTransform = Places(stage, 4));
        }

        /// <summary>
        /// The places "0", "1"... in a column to the left, 10 ahead of the stage (seen at x 391 and y
        /// 594, 500, 407, 313, 220, 126 on the screen): not placeholder parts, as the code finds a
        /// place's model by its name (FindChild("M" + id)).
        /// </summary>
        private static List<Transform> Places(Component stage, int count)
        {
            stage.transform.localPosition = new Vector3(0f, 0f, 100f);
            var places = new List<Transform>();
            for (int i = 0; i < count; i++)
            {
                var place = new GameObject(i.ToString()) { tag = "role" };
                place.transform.SetParent(stage.transform, false);
                place.transform.localPosition = new Vector3(-4f, 3.75f - 1.5f * i, 10f);
                place.AddComponent<BoxCollider>();
                places.Add(place.transform);
            }
            return places;
        }
    }
}
