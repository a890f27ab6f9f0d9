// Stand-in for UnityEngine.TextAsset (engine stand-in; see README): the bytes of a text asset file.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        internal TextAsset(byte[] data)
        {
            this.data = data;
        }

        public string text
        {
            get { return AssetReader.Text(data); }
        }
    }
}
