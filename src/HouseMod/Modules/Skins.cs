/*
 * Builds a SkinDef whose name and name token are both skinName, with the given renderer infos and
 * root object. Its single mesh replacement uses mainRenderer's current shared mesh, or a null mesh
 * when no renderer is given. It is not queued in ContentPacks.
 */
using RoR2;
using UnityEngine;

namespace HouseMod.Modules
{
    internal static class Skins
    {
        internal static SkinDef CreateSkinDef(string skinName, Sprite skinIcon, CharacterModel.RendererInfo[] rendererInfos, SkinnedMeshRenderer mainRenderer, GameObject root)
        {
            SkinDef skinDef = ScriptableObject.CreateInstance<SkinDef>();
            skinDef.name = skinName;
            skinDef.nameToken = skinName;
            skinDef.icon = skinIcon;
            skinDef.rendererInfos = rendererInfos;
            skinDef.rootObject = root;
            skinDef.meshReplacements = new SkinDef.MeshReplacement[]
            {
                new SkinDef.MeshReplacement { renderer = mainRenderer, mesh = mainRenderer ? mainRenderer.sharedMesh : null }
            };
            return skinDef;
        }
    }
}
