/*
 * Network message carrying a position and rotation; on receipt, if no StageDetonate instance
 * exists yet, it instantiates the detonation effect prefab there and network-spawns it.
 */
using HouseMod.Modules;
using KingKombatArena;
using RoR2;
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace HouseMod.SkillStates.House
{
    public class StageDetonateNetworkComponent : R2API.Networking.Interfaces.INetMessage, R2API.Networking.Interfaces.ISerializableObject
    {
        public Vector3 pos;
        public Quaternion rot;

        public void OnReceived()
        {
            if (!StageDetonate.instance)
            {
                GameObject g = UnityEngine.Object.Instantiate<GameObject>(Assets.StageDetonationVFX, pos, rot);
                NetworkServer.Spawn(g);
            }
        }
        /// <summary>
        /// Writes position then rotation; Deserialize must read them back in the same order.
        /// </summary>
        public void Serialize(NetworkWriter writer)
        {
            writer.Write(pos);
            writer.Write(rot);
        }

        public void Deserialize(NetworkReader reader)
        {
            pos = reader.ReadVector3();
            rot = reader.ReadQuaternion();
        }

    }
}
