// Stand-in for UnityEngine.Shader, misc area: whether a global shader keyword is on, as the water
// scripts (src/VacuumShaders/CurvedWorld/Water/Displace.cs) leave it with EnableKeyword/DisableKeyword.
namespace UnityEngine
{
    public partial class Shader
    {
        public static bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
    }
}
