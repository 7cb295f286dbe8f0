using UnityEngine;

/// <summary>
/// Destroys its object lifetime seconds after it starts; projectiles get one as a back-up in
/// case their flight tween does not end (go.AddComponent&lt;Destroy&gt;().lifetime = t).
/// </summary>
public class Destroy : MonoBehaviour
{
    public float lifetime;

    void Start()
    {
        // lifetime is set just after AddComponent, so it is read here and not in Awake.
        Object.Destroy(gameObject, lifetime);
    }
}
