using UnityEngine;
using VacuumShaders.CurvedWorld;
using VacuumShaders.CurvedWorld.Water;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The water scripts (src/VacuumShaders/CurvedWorld/Water): nothing in the game or its scenes
    /// places them, so the test builds their host as the asset means it (a water object with a mesh,
    /// a renderer and WaterBase, which the scripts require) on the engine stand-in of the test's own
    /// domain, runs frames and reads back the keywords, the material and the mesh.
    /// </summary>
    public class MiscTests
    {
        [Fact]
        public void WaterScriptsWorkOnTheirMesh()
        {
            var sun = new GameObject("sun");
            sun.transform.rotation = Quaternion.Euler(50f, -30f, 0f);

            var water = new GameObject("water");
            var mesh = new Mesh
            {
                vertices = new[] { new Vector3(0f, 0f, 0f), new Vector3(1f, 0f, 0f), new Vector3(0f, 0f, 1f) },
                normals = new[] { Vector3.up, Vector3.up, Vector3.up }
            };
            water.AddComponent<MeshFilter>().sharedMesh = mesh;
            MeshRenderer renderer = water.AddComponent<MeshRenderer>();
            renderer.sharedMaterial = new Material(Shader.Find("VacuumShaders/Curved World/Water"));
            GerstnerDisplace displace = water.AddComponent<GerstnerDisplace>();
            water.GetComponent<WaterBase>().sharedMaterial = renderer.sharedMaterial;
            SpecularLighting specular = water.AddComponent<SpecularLighting>();
            for (int i = 0; i < 3; i++) Engine.Frame();

            // No light set: SpecularLighting writes nothing.
            Assert.Equal(new Vector4(0f, 0f, 0f, 0f), renderer.sharedMaterial.GetVector("_WorldLightDir"));
            Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));
            Assert.False(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_OFF"));

            specular.specularLight = sun.transform;
            displace.enabled = false;
            Engine.Frame();
            Assert.Equal((Vector4)sun.transform.forward, renderer.sharedMaterial.GetVector("_WorldLightDir"));
            Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_OFF"));
            Assert.False(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));

            // The mesh container lifts the water along its normals and writes the arrays back.
            var container = new MeshContainer(water.GetComponent<MeshFilter>().mesh);
            for (int i = 0; i < container.vertices.Length; i++)
                container.vertices[i] += container.normals[i] * 0.25f;
            container.Update();
            Assert.Equal(new Vector3(1f, 0.25f, 0f), water.GetComponent<MeshFilter>().mesh.vertices[1]);
            Object.Destroy(water);
            Object.Destroy(sun);
            Engine.Frame();
        }

        [Fact]
        public void DisplaceDisabledWhenItsWaterAppearsTurnsTheKeywordOff()
        {
            Shader.EnableKeyword("WATER_VERTEX_DISPLACEMENT_ON");
            var lake = new GameObject("lake");
            lake.SetActive(false);
            lake.AddComponent<Displace>().enabled = false;
            lake.SetActive(true);
            Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_OFF"));
            Assert.False(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));
            Object.Destroy(lake);
            Engine.Frame();
        }
    }
}
