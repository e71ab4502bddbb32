/*
 * Sends a wild room roll as an R2API network message, written and read as one Int32. On receipt
 * the roll goes to the WildRoom singleton's SetEffect.
 */
using UnityEngine;
using UnityEngine.Networking;
using RoR2;
using R2API.Networking;
using R2API.Networking.Interfaces;

namespace HouseMod.SkillStates.House
{
    public class WildRoomNetworkComponent : INetMessage, ISerializableObject
    {
        public int WildRoomRoll = 999;
        public WildRoomNetworkComponent() { }

        public void OnReceived()
        {
            // 999 marks a roll that was never set, so such a message logs a warning and applies no
            // effect.
            if (WildRoomRoll == 999) { Debug.LogWarning("[HouseError] Wildroom network failure"); return; }

            WildRoom.instance.SetEffect(WildRoomRoll);
        }

        public void Serialize(NetworkWriter writer)
        {
            writer.Write(WildRoomRoll);
        }

        public void Deserialize(NetworkReader reader)
        {
            WildRoomRoll = reader.ReadInt32();
        }
    }
}
