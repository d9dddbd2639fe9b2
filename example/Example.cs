#:project ../src/ArtificerSG.csproj
using RoR2;
using UnityEngine;

// The loader's part: it adds the plugin, whose Awake runs. Then the game's: it fills the survivor catalog.
new GameObject().AddComponent<ArtificerSG.ArtificerSG>();
SurvivorCatalog.Init();

var body = SurvivorCatalog.GetSurvivorDef(SurvivorIndex.Mage).bodyPrefab;
foreach (var skin in BodyCatalog.GetBodySkins(BodyCatalog.FindBodyIndex(body)))
{
    Console.WriteLine($"{skin.name} {skin.nameToken}".TrimEnd());
}
