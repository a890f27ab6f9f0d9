// Stand-in for UnityEngine.WWWForm (engine stand-in; see README): fields and files, sent
// url-encoded, or as multipart/form-data once a file is added.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWWForm
    {
        sealed class Section : IMultipartFormSection
        {
            public string sectionName { get; set; }
            public byte[] sectionData { get; set; }
            public string fileName { get; set; }
            public string contentType { get; set; }
        }

        readonly List<IMultipartFormSection> sections = new List<IMultipartFormSection>();
        readonly byte[] boundary = UnityWebRequest.GenerateBoundary();
        bool multipart;

        public void AddField(string fieldName, string value)
        {
            sections.Add(new Section { sectionName = fieldName, sectionData = Encoding.UTF8.GetBytes(value) });
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            multipart = true;
            sections.Add(new Section
            {
                sectionName = fieldName,
                sectionData = contents,
                fileName = fileName ?? fieldName + ".dat",
                contentType = mimeType ?? "application/octet-stream"
            });
        }

        public Dictionary<string, string> headers
        {
            get
            {
                return new Dictionary<string, string>
                {
                    ["Content-Type"] = multipart
                        ? "multipart/form-data; boundary=\"" + Encoding.UTF8.GetString(boundary) + "\""
                        : "application/x-www-form-urlencoded"
                };
            }
        }

        public byte[] data
        {
            get
            {
                if (multipart)
                {
                    return UnityWebRequest.SerializeFormSections(sections, boundary);
                }
                return Encoding.UTF8.GetBytes(string.Join("&", sections.Select(s =>
                    UnityWebRequest.EscapeURL(s.sectionName) + "=" + UnityWebRequest.EscapeURL(Encoding.UTF8.GetString(s.sectionData)))));
            }
        }
    }
}
