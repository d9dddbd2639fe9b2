/*
 * Runs the plugin's Awake and then the survivor catalog's Init, in the order the loader and the
 * game would, then reads the Mage body's skins. It checks that a second skin built on the default
 * one holds renderer entries and mesh replacements for the renderers MageMesh7 and MageMesh6.
 */
#:package xunit.v3@3.2.2
#:project ../src/ArtificerSG.csproj
using RoR2;
using UnityEngine;
using Xunit;

public class SkinJob
{
    [Fact]
    public void StartAddsAcademicSkinToArtificer()
    {
        new GameObject().AddComponent<ArtificerSG.ArtificerSG>();
        SurvivorCatalog.Init();

        var body = SurvivorCatalog.GetSurvivorDef(SurvivorIndex.Mage).bodyPrefab;
        var skins = body.GetComponentInChildren<ModelSkinController>().skins;
        // Same rather than Equal: the catalog keeps the array it copied at start-up, so this
        // passes only if both the controller and the catalog were given the one new array.
        Assert.Same(skins, BodyCatalog.GetBodySkins(BodyCatalog.FindBodyIndex(body)));
        Assert.Equal(["skinMageDefault", "MAGESKIRT_SKIN"], skins.Select(s => s.name));
        var skin = skins[1];
        Assert.Same(skins[0], Assert.Single(skin.baseSkins));
        Assert.Equal("Academic", skin.nameToken);
        Assert.Equal(["MageMesh7 matArtificerSG", "MageMesh6 matArtificerSG"],
            skin.rendererInfos.Select(r => $"{r.renderer.name} {r.defaultMaterial.name}"));
        Assert.Equal(["MageMesh7 MageMeshSG", "MageMesh6 MageSkirtMeshSG"],
            skin.meshReplacements.Select(m => $"{m.renderer.name} {m.mesh.name}"));
    }
}
