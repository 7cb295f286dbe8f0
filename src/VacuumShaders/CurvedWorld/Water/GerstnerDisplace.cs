/*
 * Adds no behavior of its own; it inherits Displace's keyword switching under a separate menu
 * entry.
 */
using UnityEngine;

namespace VacuumShaders.CurvedWorld.Water
{    
    [RequireComponent(typeof(WaterBase))]
    [ExecuteInEditMode]
    [AddComponentMenu("VacuumShaders/Curved World/Water/GerstnerDisplace")]  
    public class GerstnerDisplace : Displace
    {
    }
}
