// Stand-in for UnityEngine.ScriptableObject (engine stand-in; see README): a data asset class,
// read from an object file by the asset reader.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
