// Stand-in for VacuumShaders Curved World's water base component (WaterBase): it holds the material
// the water scripts (src/VacuumShaders/CurvedWorld/Water) write their shader values to.
using UnityEngine;

namespace VacuumShaders.CurvedWorld
{
    public partial class WaterBase : MonoBehaviour
    {
        /// <summary>The water's material, shared by every object drawn with it.</summary>
        public Material sharedMaterial;
    }
}
