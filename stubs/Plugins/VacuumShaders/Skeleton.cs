using UnityEngine;
namespace VacuumShaders.CurvedWorld { public class WaterBase : MonoBehaviour {} }
