// Stand-in for UnityEngine.Material (engine stand-in; see README): keeps the shader and every
// property value set on it; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly Dictionary<string, Vector4> texST = new Dictionary<string, Vector4>();
        int queue = -1;

        public Shader shader { get; set; }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            queue = source.queue;
            values = new Dictionary<string, object>(source.values);
            texST = new Dictionary<string, Vector4>(source.texST);
        }

        public int renderQueue
        {
            // A material whose queue was never set reports 2000 here, whatever its shader is,
            // while Unity reports the shader's own queue (3000 for a transparent shader, for
            // example).
            get { return queue >= 0 ? queue : 2000; }
            set { queue = value; }
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale("_MainTex"); }
            set { SetTextureScale("_MainTex", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        T Get<T>(string name, T fallback)
        {
            object v;
            return values.TryGetValue(name, out v) && v is T t ? t : fallback;
        }

        public void SetFloat(string name, float value)
        {
            values[name] = value;
        }

        public float GetFloat(string name)
        {
            return Get(name, 0f);
        }

        public void SetInt(string name, int value)
        {
            values[name] = (float)value;
        }

        public void SetColor(string name, Color value)
        {
            values[name] = value;
        }

        public Color GetColor(string name)
        {
            object v;
            values.TryGetValue(name, out v);
            return v is Vector4 q ? new Color(q.x, q.y, q.z, q.w) : Get(name, new Color(0f, 0f, 0f, 0f));
        }

        public void SetVector(string name, Vector4 value)
        {
            values[name] = value;
        }

        public Vector4 GetVector(string name)
        {
            object v;
            values.TryGetValue(name, out v);
            return v is Color c ? new Vector4(c.r, c.g, c.b, c.a) : Get(name, Vector4.zero);
        }

        public void SetTexture(string name, Texture value)
        {
            values[name] = value;
        }

        public Texture GetTexture(string name)
        {
            return Get<Texture>(name, null);
        }

        Vector4 ST(string name)
        {
            Vector4 st;
            return texST.TryGetValue(name, out st) ? st : new Vector4(1f, 1f, 0f, 0f);
        }

        public void SetTextureScale(string name, Vector2 value)
        {
            Vector4 st = ST(name);
            texST[name] = new Vector4(value.x, value.y, st.z, st.w);
        }

        public Vector2 GetTextureScale(string name)
        {
            Vector4 st = ST(name);
            return new Vector2(st.x, st.y);
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            Vector4 st = ST(name);
            texST[name] = new Vector4(st.x, st.y, value.x, value.y);
        }

        public Vector2 GetTextureOffset(string name)
        {
            Vector4 st = ST(name);
            return new Vector2(st.z, st.w);
        }
    }
}
