/*
 * Loads an embedded asset bundle when the plugin starts and registers it as a resource provider
 * under the "@ArtificerSG" prefix. It then hooks survivor catalog initialization so that, after
 * the original init has run, a new skin is built for the Mage body. The skin uses the existing
 * first skin as its base and swaps the mesh and material on two renderers for assets from the
 * bundle. The new skin is appended to the body's skin controller, and the enlarged array is
 * written back into the body catalog's non-public skins table through reflection.
 */
using BepInEx;
using BepInEx.Bootstrap;
using BepInEx.Configuration;
using On;
using R2API;
using R2API.Utils;
using RoR2;
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering;

namespace ArtificerSG
{
    [R2APISubmoduleDependency(nameof(PrefabAPI), nameof(LoadoutAPI), nameof(SurvivorAPI), nameof(ResourcesAPI))]
    [BepInDependency("com.bepis.r2api")]
    [BepInPlugin("com.quavaTo.ArtificerSG", "Artificer SG Skin", "1.0.0")]
    public class ArtificerSG : BaseUnityPlugin
    {
        private void Awake()
        {
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("ArtificerSG.artificersg"))
            {
                var assetBundle = AssetBundle.LoadFromStream(stream);
                // Registering the "@ArtificerSG" provider is what lets the later Resources.Load
                // paths starting with "@ArtificerSG:" resolve into this bundle.
                R2API.ResourcesAPI.AddProvider(new AssetBundleResourcesProvider("@ArtificerSG", assetBundle));
            }


            On.RoR2.SurvivorCatalog.Init += (orig) =>
            {
                // The original init runs first so that GetSurvivorDef can find the Mage entry when
                // AddSkirtSkin runs.
                orig();
                AddSkirtSkin();
            };
        }

        private void AddSkirtSkin()
        {
            var body = SurvivorCatalog.GetSurvivorDef(SurvivorIndex.Mage).bodyPrefab;

            // Passing true also collects inactive renderers, so the fixed indices 6 and 7 used
            // below depend on this full child order.
            var renderers = body.GetComponentsInChildren<Renderer>(true);

            var skinController = body.GetComponentInChildren<ModelSkinController>();

                   var skinDefInfo = new LoadoutAPI.SkinDefInfo
                   {
                       Icon = LoadoutAPI.CreateSkinIcon(Color.white, Color.magenta, new Color(0.219f, 0.219f, 0.219f), new Color(0.701f, 0f, 0.482f)),
                       Name = "MAGESKIRT_SKIN",
                       NameToken = "Academic",
                       RootObject = skinController.gameObject,
                       BaseSkins = new SkinDef[]
                       {
                            skinController.skins[0]
                       },
                       UnlockableName = "",
                       GameObjectActivations = new SkinDef.GameObjectActivation[]
                       {
            
                       },
                       RendererInfos = new CharacterModel.RendererInfo[]
                       {
                            new CharacterModel.RendererInfo
                            {
                                // Both renderers get the same bundle material, and each also gets
                                // its own replacement mesh below.
                                defaultMaterial = Resources.Load<Material>("@ArtificerSG:Assets/matArtificerSG.mat"),
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[7]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = Resources.Load<Material>("@ArtificerSG:Assets/matArtificerSG.mat"),
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[6]
                            }
                       },
                       MeshReplacements = new SkinDef.MeshReplacement[] {
                           new SkinDef.MeshReplacement(){
                               mesh = Resources.Load<Mesh>("@ArtificerSG:Assets/MageMeshSG.mesh"),
                               renderer = renderers[7]
                           },
                           new SkinDef.MeshReplacement(){
                               mesh = Resources.Load<Mesh>("@ArtificerSG:Assets/MageSkirtMeshSG.mesh"),
                               renderer = renderers[6]
                           },
                       },
                       ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[] { },
                       MinionSkinReplacements = new SkinDef.MinionSkinReplacement[] { }
                   };
                          
                   // Array.Resize puts a new, longer array in the field, so a controller with 2
                   // skins gets 3, and the new skin goes at index 2.
                   Array.Resize(ref skinController.skins, skinController.skins.Length + 1);
                   skinController.skins[skinController.skins.Length - 1] = LoadoutAPI.CreateNewSkinDef(skinDefInfo);

                   // BodyCatalog keeps its own skins array for each body, so the resized array is
                   // stored at this body's index to make the new skin visible there too.
                   var skinDefs = R2API.Utils.Reflection.GetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins");
                   skinDefs[BodyCatalog.FindBodyIndex(body)] = skinController.skins;
                   R2API.Utils.Reflection.SetFieldValue(typeof(BodyCatalog), "skins", skinDefs);
        }
    }
}
