// Stand-in for UnityEngine.Networking in one process: the server flag, net ids, identities, byte writer and reader.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.Networking
{
    /// <summary>
    /// All networking runs in one process: net ids come from a static counter and table in
    /// NetworkIdentity, and the server, writer and reader use that table to turn objects into ids
    /// and back.
    /// </summary>
    public static class NetworkServer
    {
        /// <summary>
        /// Settable and true from the start, unlike UNet's read-only flag.
        /// </summary>
        public static bool active { get; set; } = true;

        public static GameObject FindLocalObject(NetworkInstanceId netId) => NetworkIdentity.Find(netId);

        // Spawning gives the object its net id.
        public static void Spawn(GameObject obj)
        {
            NetworkIdentity identity = obj.GetComponent<NetworkIdentity>();
            if (identity) _ = identity.netId;
        }
    }

    public struct NetworkInstanceId
    {
        public readonly uint Value;
        public NetworkInstanceId(uint value) { Value = value; }
        public override bool Equals(object o) => o is NetworkInstanceId n && n.Value == Value;
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString();
    }

    // Net ids are unique per object: given on Awake (so copies get their own) or on first use.
    public class NetworkIdentity : MonoBehaviour
    {
        private static uint lastId;
        private static readonly Dictionary<uint, NetworkIdentity> byId = new Dictionary<uint, NetworkIdentity>();
        private uint id;

        /// <summary>
        /// Writable and true by default, unlike UNet's read-only flag.
        /// </summary>
        public bool hasAuthority = true;

        public NetworkInstanceId netId
        {
            get
            {
                if (id == 0 || !byId.TryGetValue(id, out NetworkIdentity owner) || !ReferenceEquals(owner, this)) assign();
                return new NetworkInstanceId(id);
            }
        }

        private void assign()
        {
            id = ++lastId;
            byId[id] = this;
        }

        private void Awake() => assign();

        private void OnDestroy() => byId.Remove(id);

        internal static GameObject Find(NetworkInstanceId netId) =>
            byId.TryGetValue(netId.Value, out NetworkIdentity identity) && identity ? identity.gameObject : null;
    }

    public class NetworkWriter
    {
        private readonly MemoryStream stream = new MemoryStream();
        private readonly BinaryWriter w;
        public NetworkWriter() { w = new BinaryWriter(stream); }

        public byte[] ToArray() { w.Flush(); return stream.ToArray(); }

        public void Write(int v) => w.Write(v);
        public void Write(Vector3 v) { w.Write(v.x); w.Write(v.y); w.Write(v.z); }
        /// <summary>
        /// Net ids take a fixed four bytes here; UNet writes them packed.
        /// </summary>
        public void Write(NetworkInstanceId id) => w.Write(id.Value);
        // An object goes by the net id of its identity (0 for none).
        public void Write(GameObject obj)
        {
            NetworkIdentity identity = obj ? obj.GetComponent<NetworkIdentity>() : null;
            Write(identity ? identity.netId : new NetworkInstanceId(0));
        }
    }

    public class NetworkReader
    {
        private readonly BinaryReader r;
        public NetworkReader(byte[] buffer) { r = new BinaryReader(new MemoryStream(buffer)); }

        public int ReadInt32() => r.ReadInt32();
        public Vector3 ReadVector3() => new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
        public NetworkInstanceId ReadNetworkId() => new NetworkInstanceId(r.ReadUInt32());
        public GameObject ReadGameObject() => NetworkIdentity.Find(ReadNetworkId());
    }
}
