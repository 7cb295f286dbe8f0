/*
 * Switches global shader keywords so water shaders use vertex displacement while this component is
 * enabled and skip it while disabled; each switch turns one keyword of the pair on and the other
 * off.
 */
using UnityEngine;

namespace VacuumShaders.CurvedWorld.Water
{
    [AddComponentMenu("VacuumShaders/Curved World/Water/Displace")]
    [ExecuteInEditMode]
    [RequireComponent(typeof(WaterBase))]
    public class Displace : MonoBehaviour 
    {
        /// <summary>
        /// Awake applies the current enabled state at once, so a disabled component still sets the
        /// OFF keyword.
        /// </summary>
        public void Awake()
        {
            if (enabled)
                OnEnable();
            else
                OnDisable();
        }

        public void OnEnable()
        {
            Shader.EnableKeyword("WATER_VERTEX_DISPLACEMENT_ON");
            Shader.DisableKeyword("WATER_VERTEX_DISPLACEMENT_OFF");
        }

        public void OnDisable()
        {
            Shader.EnableKeyword("WATER_VERTEX_DISPLACEMENT_OFF");
            Shader.DisableKeyword("WATER_VERTEX_DISPLACEMENT_ON");
        }




    }
}
