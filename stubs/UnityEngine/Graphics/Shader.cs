// Stand-in for UnityEngine.Shader (engine stand-in; see README): a named handle, no GPU program.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static int globalMaximumLOD { get; set; } = int.MaxValue;

        public bool isSupported
        {
            get { return true; }
        }

        Shader(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Find never returns null here: an unknown name gets a new shader, whereas Unity returns
        /// null when no shader has that name.
        /// </summary>
        public static Shader Find(string name)
        {
            lock (found)
            {
                Shader s;
                if (!found.TryGetValue(name, out s) || s == null)
                {
                    s = new Shader(name);
                    found[name] = s;
                }
                return s;
            }
        }

        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                int id;
                if (!ids.TryGetValue(name, out id))
                {
                    id = ids.Count + 1;
                    ids[name] = id;
                }
                return id;
            }
        }
    }
}
