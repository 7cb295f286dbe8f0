/*
 * Each frame, copies the forward direction of an assigned light transform into the water
 * material's _WorldLightDir vector.
 */
using UnityEngine;

namespace VacuumShaders.CurvedWorld.Water
{
    [AddComponentMenu("VacuumShaders/Curved World/Water/SpecularLighting")]
    [RequireComponent(typeof(WaterBase))]
    [ExecuteInEditMode]
    public class SpecularLighting : MonoBehaviour
    {        
        /// <summary>
        /// While this is unassigned, Update writes nothing.
        /// </summary>
        public Transform specularLight;
        WaterBase m_WaterBase;

        public void Start()
        {
            m_WaterBase = (WaterBase) gameObject.GetComponent(typeof(WaterBase));
        }

        public void Update()
        {
            // Fetched again whenever the field is empty, so Update still works if Start has not
            // set it.
            if (!m_WaterBase)
                m_WaterBase = (WaterBase)gameObject.GetComponent(typeof(WaterBase));

            if (specularLight && m_WaterBase.sharedMaterial)
                m_WaterBase.sharedMaterial.SetVector("_WorldLightDir", specularLight.transform.forward);
        }
    }
}
