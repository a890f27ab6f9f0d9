// Stand-in for UnityEngine.Networking.IMultipartFormSection (engine stand-in; see README).
namespace UnityEngine.Networking
{
    public interface IMultipartFormSection
    {
        string sectionName { get; }
        byte[] sectionData { get; }
        string fileName { get; }
        string contentType { get; }
    }
}
