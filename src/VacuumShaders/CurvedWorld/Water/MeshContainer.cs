/*
 * Keeps working copies of a mesh's vertex and normal arrays so callers can edit them and write
 * both back to the mesh in one call.
 */
using UnityEngine;

namespace VacuumShaders.CurvedWorld.Water
{
    //
    // Class used to store the mesh,normals and vertices
    //
    [AddComponentMenu("VacuumShaders/Curved World/Water/MeshContainer")]
    public class MeshContainer
    {
        public Mesh     mesh;        
        public Vector3[] normals;
        public Vector3[] vertices;
        
        public MeshContainer(Mesh m)
        {
            mesh = m;

            vertices    = m.vertices;
            normals     = m.normals;
        }

        /// <summary>
        /// Edits to the arrays reach the mesh only when this runs.
        /// </summary>
        public void Update()
        {
            mesh.vertices   = vertices;
            mesh.normals    = normals;
        }
    }
}
