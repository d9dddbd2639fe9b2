// Stand-ins for what no registry serves here: plain ones for Unity (UnityEngine), Risk of Rain 2 (RoR2 and
// its On hook) and BepInEx, which only let the plugin run, and a small working replacement for R2API.
using RoR2;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public class MonoBehaviour : Component { }
    public class ScriptableObject : Object { }
    public class Renderer : Component { }
    public class Material : Object { }
    public class Mesh : Object { }
    public class Sprite : Object { }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            // Only an Awake declared non-public on T itself is run, right after the component is
            // added, whereas Unity calls Awake whatever its access.
            typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(component, null);
            return component;
        }

        public T GetComponentInChildren<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive) => components.OfType<T>().ToArray();
    }

    public struct Color
    {
        /// <summary>
        /// The channels are dropped, and white and magenta below give the all-zero default, unlike
        /// Unity, where they are opaque white and opaque magenta.
        /// </summary>
        public Color(float r, float g, float b) { }

        public static Color white => default;
        public static Color magenta => default;
    }

    public class AssetBundle : Object
    {
        private string[] paths;

        public static AssetBundle LoadFromStream(Stream stream)
        {
            // Unlike a Unity bundle, the stream is read as text with one asset path per line, and
            // LoadAsset gives a new empty object named after the file, or null for a path that is
            // not listed.
            return new AssetBundle { paths = new StreamReader(stream).ReadToEnd().Split('\r', '\n') };
        }

        public T LoadAsset<T>(string path) where T : Object, new()
        {
            return paths.Contains(path) ? new T { name = Path.GetFileNameWithoutExtension(path) } : null;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Unity reads the game's Resources folders, but here only a path whose part before the
        /// first colon names a bundle added through ResourcesAPI yields an asset; any other path
        /// yields null.
        /// </summary>
        public static T Load<T>(string path) where T : Object, new() => R2API.ResourcesAPI.Load<T>(path);
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}

namespace RoR2
{
    public enum SurvivorIndex { Mage }

    public class SurvivorDef
    {
        public GameObject bodyPrefab;
    }

    public static class SurvivorCatalog
    {
        private static SurvivorDef[] survivorDefs;

        public static SurvivorDef GetSurvivorDef(SurvivorIndex survivorIndex) => survivorDefs[(int)survivorIndex];

        // orig, the game's own filling: each survivor gets the body of its index.
        public static void Init()
        {
            Action orig = () => survivorDefs = BodyCatalog.bodyPrefabs.Select(body => new SurvivorDef { bodyPrefab = body }).ToArray();
            (On.RoR2.SurvivorCatalog.Init ?? (o => o()))(orig);
        }
    }

    public static class BodyCatalog
    {
        internal static readonly GameObject[] bodyPrefabs = { MageBody() };

        private static SkinDef[][] skins = bodyPrefabs.Select(body => body.GetComponentInChildren<ModelSkinController>().skins).ToArray();

        public static int FindBodyIndex(GameObject bodyPrefab) => Array.IndexOf(bodyPrefabs, bodyPrefab);

        public static SkinDef[] GetBodySkins(int bodyIndex) => skins[bodyIndex];

        private static GameObject MageBody()
        {
            var body = new GameObject { name = "MageBody" };
            for (var i = 0; i < 8; i++)
            {
                body.AddComponent<Renderer>().name = "MageMesh" + i;
            }
            body.AddComponent<ModelSkinController>().skins = new[] { new SkinDef { name = "skinMageDefault" } };
            return body;
        }
    }

    public class ModelSkinController : MonoBehaviour
    {
        public SkinDef[] skins;
    }

    public class SkinDef : ScriptableObject
    {
        public string nameToken;
        public SkinDef[] baseSkins;
        public CharacterModel.RendererInfo[] rendererInfos;
        public MeshReplacement[] meshReplacements;

        public struct GameObjectActivation { }

        public struct MeshReplacement
        {
            public Renderer renderer;
            public Mesh mesh;
        }

        public struct ProjectileGhostReplacement { }
        public struct MinionSkinReplacement { }
    }

    public class CharacterModel
    {
        public struct RendererInfo
        {
            public Renderer renderer;
            public Material defaultMaterial;
            public UnityEngine.Rendering.ShadowCastingMode defaultShadowCastingMode;
            public bool ignoreOverlays;
        }
    }
}

namespace On.RoR2
{
    public static class SurvivorCatalog
    {
        public static Action<Action> Init;
    }
}

namespace BepInEx
{
    public class BaseUnityPlugin : MonoBehaviour { }

    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version) { }
    }

    public class BepInDependency : Attribute
    {
        public BepInDependency(string DependencyGUID) { }
    }
}

namespace BepInEx.Bootstrap
{
    public class Chainloader { }
}

namespace BepInEx.Configuration
{
    public class ConfigFile { }
}

namespace R2API
{
    public class PrefabAPI { }
    public class SurvivorAPI { }

    public class AssetBundleResourcesProvider
    {
        internal readonly string modPrefix;
        internal readonly AssetBundle bundle;

        public AssetBundleResourcesProvider(string modPrefix, AssetBundle bundle)
        {
            this.modPrefix = modPrefix;
            this.bundle = bundle;
        }
    }

    public static class ResourcesAPI
    {
        private static readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

        public static void AddProvider(AssetBundleResourcesProvider provider) => bundles[provider.modPrefix] = provider.bundle;

        internal static T Load<T>(string path) where T : UnityEngine.Object, new()
        {
            var colon = path.IndexOf(':');
            return colon > 0 && bundles.TryGetValue(path.Substring(0, colon), out var bundle) ? bundle.LoadAsset<T>(path.Substring(colon + 1)) : null;
        }
    }

    public static class LoadoutAPI
    {
        public struct SkinDefInfo
        {
            public SkinDef[] BaseSkins;
            public Sprite Icon;
            public string NameToken;
            public string UnlockableName;
            public GameObject RootObject;
            public CharacterModel.RendererInfo[] RendererInfos;
            public SkinDef.MeshReplacement[] MeshReplacements;
            public SkinDef.GameObjectActivation[] GameObjectActivations;
            public SkinDef.ProjectileGhostReplacement[] ProjectileGhostReplacements;
            public SkinDef.MinionSkinReplacement[] MinionSkinReplacements;
            public string Name;
        }

        /// <summary>
        /// The four colours are ignored and a blank sprite is returned, where R2API draws an icon
        /// from them.
        /// </summary>
        public static Sprite CreateSkinIcon(Color top, Color right, Color bottom, Color left) => new Sprite();

        public static SkinDef CreateNewSkinDef(SkinDefInfo skin)
        {
            return new SkinDef
            {
                name = skin.Name,
                nameToken = skin.NameToken,
                baseSkins = skin.BaseSkins,
                rendererInfos = skin.RendererInfos,
                meshReplacements = skin.MeshReplacements
            };
        }
    }
}

namespace R2API.Utils
{
    public class R2APISubmoduleDependency : Attribute
    {
        public R2APISubmoduleDependency(params string[] submoduleName) { }
    }

    public static class Reflection
    {
        public static T GetFieldValue<T>(Type staticType, string fieldName) => (T)StaticField(staticType, fieldName).GetValue(null);

        public static void SetFieldValue<T>(Type staticType, string fieldName, T value) => StaticField(staticType, fieldName).SetValue(null, value);

        private static FieldInfo StaticField(Type staticType, string fieldName) => staticType.GetField(fieldName, BindingFlags.Static | BindingFlags.NonPublic);
    }
}
