// Stand-in for UnityEngine.Material, misc area: reads back a vector property, as the water scripts
// (src/VacuumShaders/CurvedWorld/Water/SpecularLighting.cs) set it with SetVector.
namespace UnityEngine
{
    public partial class Material
    {
        public Vector4 GetVector(string propertyName)
        {
            object v;
            return properties.TryGetValue(propertyName, out v) ? (Vector4)v : new Vector4(0f, 0f, 0f, 0f);
        }
    }
}
