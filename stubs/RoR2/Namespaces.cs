// Stand-in for game namespaces the plug-in imports without using their members: one blank type each, so the imports resolve.
namespace RoR2.ExpansionManagement
{
    public class ExpansionDef : UnityEngine.ScriptableObject
    {
    }
}

namespace RoR2.Items
{
    public abstract class BaseItemBodyBehavior : UnityEngine.MonoBehaviour
    {
    }
}

namespace RoR2.Networking
{
    public class NetworkManagerSystem : UnityEngine.MonoBehaviour
    {
    }
}
