/*
 * Plays frame-by-frame 2D character animations on a child quad by pointing one material at a
 * texture region per frame, choosing one of eight facing directions from the y rotation of an
 * angle transform. Awake fills the nested C_Anim2DData from a sprite atlas, from text-described
 * sprite sheets or from serialized parallel lists, and then prepares the child's mesh and
 * material. A single shared C_2dRoleMono driver calls S_Update on each registered, active animator
 * every frame; S_Update picks a starting clip after an enable, derives the direction and advances
 * frames on a timer. SetInteger requests clips, subject to repeat suppression and break priority,
 * and callbacks report clip start (0), clip end (1) and direction changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using CS_Util;


public class C_Animator2D : MonoBehaviour
{
    /// <summary>
    /// Converts sprite pixel size into local scale: a 64x128 sprite with origin scale (1,1,1)
    /// becomes (1.792, 3.584, 0.028), because the z component of 1 is multiplied too.
    /// </summary>
    public const float scaleRatio = 0.028f;
    public const string e_anim2d = "anim2d";
    public const string e_2dAngles = "o_2dAngles";

    /// <summary>
    /// Optional per-sprite offsets in the '#'-separated "name_x_y" form parsed by
    /// _init_def(string); when unassigned, an empty string is passed on instead.
    /// </summary>
    public TextAsset offectTxt;
    public UnityEngine.U2D.SpriteAtlas spriteAtlas;

    [HideInInspector]
    public Transform anim2d;
    /// <summary>
    /// Sheet descriptions paired by index with o_texture2Ds, so rows of sheet j are cut from
    /// texture j. If either array is null or empty, Awake loads frames from spriteAtlas instead.
    /// </summary>
    public TextAsset[] o_spriteDatas = new TextAsset[1];
    public Texture2D[] o_texture2Ds = new Texture2D[1];
    [HideInInspector]
    public TextAsset dataTxt;
    [HideInInspector]
    public Transform o_2dAngles;
    [HideInInspector]
    public string spriteRootDir;
    [HideInInspector]
    public C_Anim2DData o_animator;
    [HideInInspector]
    public Material material;

    /// <summary>
    /// Shared by all instances: when true, S_Update lets a held left mouse button rotate
    /// o_2dAngles, and SetInteger restarts clips without repeat suppression or break priority.
    /// </summary>
    public static bool o_isEditor;


    /// <summary>
    /// Parallel lists where key l pairs with value l as a per-sprite offset. A non-empty key list
    /// makes Awake use the list-based loader instead of parsing o_spriteDatas.
    /// </summary>
    [SerializeField, NoToLua]
    public List<string> offectDatasKeys;
    [SerializeField, NoToLua]
    public List<Vector2> offectDatasValues;

    /// <summary>
    /// Parallel per-sprite lists read together by index; o_spriteDatasValues holds five ints per
    /// sprite, in the order direction, x, y, width, height.
    /// </summary>
    [SerializeField, NoToLua]
    public List<string> o_spriteDatasTexNames;
    [SerializeField, NoToLua]
    public List<string> o_spriteDatasAnimNames;
    [SerializeField, NoToLua]
    public List<string> o_spriteDatasImageNames;
    [SerializeField, NoToLua]
    public List<int> o_spriteDatasValues;




    /// <summary>
    /// Lookup tables for one character: texture by name, sprite rectangle by sprite name, offset by
    /// sprite name and clip by name. The dictionaries are not serialized by Unity, so one of the
    /// S_Init overloads must fill them at runtime.
    /// </summary>
    [Serializable]
    public class C_Anim2DData
    {
        public List<AnimClip2D> o_clip2Ds;

        public Dictionary<string, AnimClip2D> o_clipDic = new Dictionary<string, AnimClip2D>();
        public Dictionary<string, Vector2> o_offectDic = new Dictionary<string, Vector2>();
        /// <summary>
        /// Treated as unset only when zero; the component's S_Init then copies the child's current
        /// local scale into it.
        /// </summary>
        public Vector3 anim2d_originScale = Vector3.one;
        [NonSerialized]
        public string o_name;
        public string prefabPath;
        /// <summary>
        /// Zero means unset; S_Init then stores the child's starting local position, to which every
        /// drawn frame adds clip and direction offsets.
        /// </summary>
        public Vector3 anim2d_originPosi;
        [SerializeField]
        public bool o_isClearBlackBack;//清除黑色背景
        [SerializeField]
        public float o_clearBlackBackValue = 0.05f;//清除黑色背景值转换
        public string o_defAnimName = "idle";
        public int o_defAnimNameIndex = 3;
        /// <summary>
        /// Selects anim2dPlane0 (0) or anim2dPlane1 (1) as the child's mesh; any other value, or a
        /// null mesh, leaves the current mesh in place.
        /// </summary>
        public int anim2dUseId;
        public Mesh anim2dPlane0;
        public Mesh anim2dPlane1;


        public Dictionary<string, Texture2D> o_textureDic = new Dictionary<string, Texture2D>();
        public Dictionary<string, C_SpriteData> o_spriteDataDic = new Dictionary<string, C_SpriteData>();





        /// <summary>
        /// Fills the texture and sprite tables from every sprite in the atlas but builds no clips,
        /// so clips must already be in the serialized o_clip2Ds, which _init_def registers by name.
        /// Names are lowercased and cut at the first '(', so "Walk03(Clone)" as returned by
        /// GetSprites becomes "walk03"; a later sprite with the same cut name overwrites an earlier
        /// one.
        /// </summary>
        public void S_Init(string name, UnityEngine.U2D.SpriteAtlas spriteAtlas, string offectData)
        {
            if (spriteAtlas != null)
            {
                o_name = spriteAtlas.name.ToLower();

                Sprite[] sprites = new Sprite[spriteAtlas.spriteCount];
                spriteAtlas.GetSprites(sprites);

                for (int i00 = 0; i00 < sprites.Length; i00++)
                {
                    Sprite sp = sprites[i00];
                    string spriteName = sprites[i00].name.Split('(')[0].ToLower();

                    o_textureDic[sp.texture.name] = sp.texture;
                    C_SpriteData data;
                    data = new C_SpriteData();
                    data.parentName = sp.texture.name;
                    data.name = spriteName;
                    data.rect = sp.textureRect;
                    o_spriteDataDic[spriteName] = data;
                }
            }



            _init_def(offectData);

        }
        /// <summary>
        /// Serialized clips are registered first so that sheet rows can replace their frame lists.
        /// Each row "anim_dir_sprite;x;y;w;h" (or with '/' separators) is cut from the texture at
        /// the sheet's index: "Walk_3_walk03;0;64;32;48" adds sprite "walk03" at rect (0,64,32,48)
        /// to direction 3 of clip "walk". Rows with fewer than five ';' fields are skipped, and
        /// rows that fail to parse are logged and skipped.
        /// </summary>
        public void S_Init(string name, Texture2D[] texture2Ds, TextAsset[] spriteDatas, string offectData)
        {
            _init_def(offectData);


            for (int i = 0; i < texture2Ds.Length; i++)
            {
                o_textureDic[texture2Ds[i].name] = texture2Ds[i];
            }

            // Maps anim name to direction index to sprite names, collected in full before any clip
            // is touched so that each direction's list is complete when it is sorted.
            Dictionary<string, Dictionary<int, List<string>>> d1 = new Dictionary<string, Dictionary<int, List<string>>>();

            for (int j = 0; j < spriteDatas.Length; j++)
            {
                TextAsset ta = spriteDatas[j];
                offectData = offectData.Replace("\r", "");
                string[] lines2 = ta.text.Split('\n');

                foreach (var item in lines2)
                {
                    string[] items = item.Split(';');

                    if (items.Length >= 5)
                    {
                        try
                        {
                            string[] keys = items[0].Split(new char[] { '_', '/' });
                            string key2dAnimName = keys[0].Trim().ToLower();
                            int key2dDirIndex = int.Parse(keys[1]);
                            string spriteName = keys[2];
                            int x = int.Parse(items[1]);
                            int y = int.Parse(items[2]);
                            int w = int.Parse(items[3]);
                            int h = int.Parse(items[4]);

                            C_SpriteData data;
                            data = new C_SpriteData();
                            data.parentName = texture2Ds[j].name;
                            data.name = spriteName;
                            data.rect = new Rect(x, y, w, h);
                            o_spriteDataDic[spriteName] = data;

                            if (!d1.ContainsKey(key2dAnimName))
                            {
                                d1[key2dAnimName] = new Dictionary<int, List<string>> { };
                            }
                            if (!d1[key2dAnimName].ContainsKey(key2dDirIndex))
                            {
                                d1[key2dAnimName][key2dDirIndex] = new List<string> { };
                            }
                            d1[key2dAnimName][key2dDirIndex].Add(spriteName);
                        }
                        catch (Exception ex)
                        {
                            UnityEngine.Debug.LogErrorFormat("{0}....图片数据解析.错误....Message=={1}\nStackTrace=={2}", name, ex.Message, ex.StackTrace);
                            continue;
                        }
                    }
                }
            }
            // Rebuilt from the dictionary, so it holds the serialized clips registered by
            // _init_def plus any new ones added below.
            o_clip2Ds = o_clipDic.Values.ToList();


            foreach (var kv1 in d1)
            {
                try
                {
                    string clipName = kv1.Key;
                    Dictionary<int, List<string>> action2d = kv1.Value;
                    AnimClip2D clip2D = null;

                    // A clip that is not already registered is created with eight empty direction
                    // units and eight zero position offsets.
                    if (!o_clipDic.ContainsKey(clipName))
                    {
                        clip2D = new AnimClip2D(clipName);
                        clip2D.o_posiOffects = new Vector2[8];
                        clip2D.o_uint2Ds = new AnimUnit2D[8];
                        for (int i = 0; i < 8; i++)
                        {
                            clip2D.o_uint2Ds[i] = new AnimUnit2D();
                        }
                        o_clipDic[clipName] = clip2D;
                        o_clip2Ds.Add(clip2D);
                    }
                    else
                    {
                        clip2D = o_clipDic[clipName];
                    }

                    // Each direction from 0 through 7 must be present: a missing one makes the
                    // indexer throw, and the catch logs it and leaves that clip's later directions
                    // unchanged.
                    int key2dDirIndexCount = action2d[0].Count;
                    for (int i = 0; i < 8; i++)
                    {
                        // Frames play in default string order, not numeric order, so "w1", "w10",
                        // "w2" play as w1, w10, w2; frame numbers need digits of equal width.
                        clip2D.o_uint2Ds[i].o_tex_names = action2d[i].OrderBy(n => n).ToArray();
                        if (key2dDirIndexCount != action2d[i].Count)
                            key2dDirIndexCount = -1;
                    }
                    // Differing frame counts across directions are only logged, and playback still
                    // bounds each direction by its own length.
                    if (key2dDirIndexCount < 0)
                    {
                        UnityEngine.Debug.LogErrorFormat("图片数量不一样.........{0}...{1}...{2}.", name, clipName, clip2D.o_uint2Ds.ToStringLog(n => n.o_tex_names.Length));
                    }
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.LogErrorFormat("{0}....图片.错误....Message=={1}\nStackTrace=={2}", name, ex.Message, ex.StackTrace);
                    continue;
                }
            }
        }
        /// <summary>
        /// Reads the same fields as the text loader but already split into lists. Anim names become
        /// dictionary keys exactly as given, and SetInteger looks clips up by lowercase key, so
        /// these names must be lowercase to be reachable.
        /// </summary>
        public void S_Init(string name, Texture2D[] texture2Ds,
            List<string> o_spriteDatasTexNames,
            List<string> offectDatasKeys, List<Vector2> offectDatasValues,
            List<string> o_spriteDatasAnimNames, List<string> o_spriteDatasImageNames, List<int> o_spriteDatasValues)
        {
            _init_def(offectDatasKeys, offectDatasValues);


            for (int i = 0; i < texture2Ds.Length; i++)
            {
                o_textureDic[texture2Ds[i].name] = texture2Ds[i];
            }

            var d1 = new Dictionary<string, Dictionary<int, List<string>>>();


            // i2 walks o_spriteDatasValues five entries per sprite; for example, sprite 1 reads
            // direction, x, y, w and h from entries 5 to 9.
            int i2 = 0;
            for (int i = 0; i < o_spriteDatasAnimNames.Count; i++)
            {
                try
                {
                    string key2dAnimName = o_spriteDatasAnimNames[i];
                    int key2dDirIndex = o_spriteDatasValues[i2++];
                    string spriteName = o_spriteDatasImageNames[i];
                    int x = o_spriteDatasValues[i2++];
                    int y = o_spriteDatasValues[i2++];
                    int w = o_spriteDatasValues[i2++];
                    int h = o_spriteDatasValues[i2++];

                    C_SpriteData data;
                    data = new C_SpriteData();
                    data.parentName = o_spriteDatasTexNames[i];
                    data.name = spriteName;
                    data.rect = new Rect(x, y, w, h);
                    o_spriteDataDic[spriteName] = data;

                    if (!d1.ContainsKey(key2dAnimName))
                    {
                        d1[key2dAnimName] = new Dictionary<int, List<string>> { };
                    }
                    if (!d1[key2dAnimName].ContainsKey(key2dDirIndex))
                    {
                        d1[key2dAnimName][key2dDirIndex] = new List<string> { };
                    }
                    d1[key2dAnimName][key2dDirIndex].Add(spriteName);
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("{0}....图片数据解析.错误....Message=={1}\nStackTrace=={2}", name, ex.Message, ex.StackTrace);
                    continue;
                }
            }
            o_clip2Ds = o_clipDic.Values.ToList();


            foreach (var kv1 in d1)
            {
                try
                {
                    string clipName = kv1.Key;
                    Dictionary<int, List<string>> action2d = kv1.Value;
                    AnimClip2D clip2D = null;

                    if (!o_clipDic.ContainsKey(clipName))
                    {
                        clip2D = new AnimClip2D(clipName);
                        clip2D.o_posiOffects = new Vector2[8];
                        clip2D.o_uint2Ds = new AnimUnit2D[8];
                        for (int i = 0; i < 8; i++)
                        {
                            clip2D.o_uint2Ds[i] = new AnimUnit2D();
                        }
                        o_clipDic[clipName] = clip2D;
                        o_clip2Ds.Add(clip2D);
                    }
                    else
                    {
                        clip2D = o_clipDic[clipName];
                    }

                    int maxLen = action2d[0].Count;
                    for (int i = 0; i < 8; i++)
                    {
                        clip2D.o_uint2Ds[i].o_tex_names = action2d[i].OrderBy(n => n).ToArray();
                        if (maxLen != action2d[i].Count)
                            maxLen = -1;
                    }
                    if (maxLen < 0)
                    {
                        Debug.LogErrorFormat("图片数量不一样.........{0}...{1}...{2}.", name, clipName, clip2D.o_uint2Ds.ToStringLog(n => n.o_tex_names.Length));
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("{0}....图片.错误....Message=={1}\nStackTrace=={2}", name, ex.Message, ex.StackTrace);
                    continue;
                }
            }
        }
        /// <summary>
        /// Offset keys must be unique, because Dictionary.Add throws on a key that is already
        /// present. Values pair with keys by index, so the value list must be at least as long as
        /// the key list.
        /// </summary>
        public void _init_def(List<string> offectDatasKeys, List<Vector2> offectDatasValues)
        {
            for (int l = 0; l < offectDatasKeys.Count; l++)
            {
                o_offectDic.Add(offectDatasKeys[l], offectDatasValues[l]);
            }

            // Gives each serialized clip eight zero offsets if its array is empty, because
            // S_RefreshAnimSetTex indexes o_posiOffects by direction, and then registers the clip
            // under its name.
            for (int i = 0; i < o_clip2Ds.Count; i++)
            {
                if (o_clip2Ds[i].o_posiOffects.Length == 0)
                {
                    o_clip2Ds[i].o_posiOffects = new Vector2[8];
                }
                o_clipDic[o_clip2Ds[i].name] = o_clip2Ds[i];
            }
        }
        /// <summary>
        /// Parses text such as "hit01_12.5_-3#hit02_0_4" into hit01 -&gt; (12.5, -3) and hit02
        /// -&gt; (0, 4), using the invariant culture so that '.' is the decimal point. Entries with
        /// fewer than three '_' parts, or that fail to parse, are ignored; a repeated name keeps
        /// its last value.
        /// </summary>
        public void _init_def(string offectData)
        {
            //特效位移偏移
            if (offectData != null)
            {
                offectData = offectData.Replace("\r\n", "");
                string[] offectDatas200 = offectData.Split('#');

                foreach (var item in offectDatas200)
                {
                    string[] strs = item.Split('_');

                    try
                    {
                        Vector2 vector2 = new Vector2(float.Parse(strs[1], CultureInfo.InvariantCulture),
                            float.Parse(strs[2], CultureInfo.InvariantCulture));

                        o_offectDic[strs[0]] = vector2;
                    }
                    catch
                    {

                    }
                }
            }


            for (int i = 0; i < o_clip2Ds.Count; i++)
            {
                if (o_clip2Ds[i].o_posiOffects.Length == 0)
                {
                    o_clip2Ds[i].o_posiOffects = new Vector2[8];
                }
                o_clipDic[o_clip2Ds[i].name] = o_clip2Ds[i];
            }
        }
    }



    /// <summary>
    /// One named animation holding a frame list for each of eight directions, a frame rate and the
    /// name of the clip to play when it ends.
    /// </summary>
    [Serializable]
    public class AnimClip2D
    {
        public string w_showName0;
        public string w_showName;
        // 非战斗下 跳转到的下一个动作
        public int w_nextAnimNameIndex;

        public string o_animName;
        /// <summary>
        /// Clip started when this one finishes. An empty or unknown name leaves the last frame on
        /// screen and stops advancing, while naming the clip itself makes it loop.
        /// </summary>
        public string o_nextAnimName = "";


        public string name
        {
            get
            {
                return o_animName;
            }

        }

        /// <summary>
        /// When true, frames run from the last to the first.
        /// </summary>
        public bool o_isPlayback;
        [SerializeField]
        public AnimUnit2D[] o_uint2Ds;

        public override string ToString()
        {
            return o_animName;
        }



        public bool w_isShow = true;//默认都是显示
        /// <summary>
        /// Frames per second before the component-wide speed multiplier is applied: 5 with speed 1
        /// shows a new frame every 0.2 seconds.
        /// </summary>
        public float o_speed = 5f;
        public Vector2 o_offect = Vector2.zero;
        [SerializeField]
        public Vector2[] o_posiOffects = new Vector2[8];
        /// <summary>
        /// When false, SetInteger replaces this clip only with one of strictly higher
        /// o_animBreakPriority.
        /// </summary>
        public bool o_animIsBreak = true;
        public int o_animBreakPriority;//动画的中断优先级,数值越高中断之前的动画
        /// <summary>
        /// Lowercases the name so that it matches the lowercase keys SetInteger looks up; the eight
        /// units stay null until a loader fills them.
        /// </summary>
        public AnimClip2D(string 动作名字)
        {
            o_animName = 动作名字.ToLower();
            o_uint2Ds = new AnimUnit2D[8];
            o_speed = 5f;
        }


    }
    /// <summary>
    /// Sprite names for one direction of a clip, in play order; each entry must be a key of
    /// o_spriteDataDic.
    /// </summary>
    [Serializable]
    public class AnimUnit2D
    {
        [SerializeField]
        public string[] o_texNames;
        public string[] o_tex_names
        {
            get
            {
                return o_texNames;
            }
            set
            {
                o_texNames = value;
            }
        }

    }




    /// <summary>
    /// Receives (clip name, 0) when a clip starts and (clip name, 1) when it ends or is replaced.
    /// An exception thrown by a handler is logged and does not stop playback.
    /// </summary>
    private UnityAction<string, int> d_AnimCallback;
    public void SetAnimCallback(UnityAction<string, int> callback)
    {
        if (d_AnimCallback == null)
        {
            d_AnimCallback = callback;
        }
        else
        {
            d_AnimCallback += callback;
        }
    }
    public void SetAnimCallbackRemove(UnityAction<string, int> callback)
    {
        d_AnimCallback -= callback;
    }
    /// <summary>
    /// Receives (current clip name, new direction 0-7) when the facing direction changes while a
    /// clip is set.
    /// </summary>
    private UnityAction<string, int> d_DirectionTypeCallback;
    public void SetDirectionTypeCallback(UnityAction<string, int> d_DirectionTypeCallback)
    {
        if (this.d_DirectionTypeCallback == null)
        {
            this.d_DirectionTypeCallback = d_DirectionTypeCallback;
        }
        else
        {
            this.d_DirectionTypeCallback += d_DirectionTypeCallback;
        }
    }
    public void SetDirectionTypeCallbackRemove(UnityAction<string, int> d_DirectionTypeCallback)
    {
        this.d_DirectionTypeCallback -= d_DirectionTypeCallback;
    }

    /// <summary>
    /// Set by OnEnable so that the next S_Update runs S_Start, which picks a clip and creates
    /// o_2dAngles if it is missing.
    /// </summary>
    [HideInInspector]
    private bool isOnEnable;
    /// <summary>
    /// Fills o_animator, which must already exist as a serialized instance. The atlas is used when
    /// either sheet array is null or empty; otherwise a non-empty offectDatasKeys selects the list
    /// loader and an empty one selects the text loader. The driver is created first so that one
    /// exists to call S_Update.
    /// </summary>
    public void Awake()
    {
        C_2dRoleMono.S_Init();
        string txt = offectTxt == null ? "" : offectTxt.text;

        if (o_spriteDatas == null || o_spriteDatas.Length == 0 ||
            o_texture2Ds == null || o_texture2Ds.Length == 0)
        {
            o_animator.S_Init(gameObject.name, spriteAtlas, txt);
        }
        else
        {
            if (offectDatasKeys == null || offectDatasKeys.Count == 0)
            {
                o_animator.S_Init(gameObject.name, o_texture2Ds, o_spriteDatas, txt);
            }
            else
                o_animator.S_Init(gameObject.name, o_texture2Ds,
                    o_spriteDatasTexNames,
                    offectDatasKeys, offectDatasValues,
                    o_spriteDatasAnimNames, o_spriteDatasImageNames, o_spriteDatasValues);
        }

        S_Init();
    }
    /// <summary>
    /// Last key passed to SetInteger and the frame count of the last accepted or dropped call;
    /// together they drop a repeat of the same key within three frames.
    /// </summary>
    private string lastKey;
    private int lastKeyTime;
    /// <summary>
    /// Runs after Awake, so o_animator is already filled. It clears playback and requests the idle
    /// clip, whose key SetInteger lowercases to "idle".
    /// </summary>
    public void OnEnable()
    {
        isOnEnable = true;

        S_Clear();

        SetInteger("Idle", 1);

    }
    [NonSerialized]
    public AnimClip2D lastClip2D;

    /// <summary>
    /// Number of facing directions, each covering 45 degrees.
    /// </summary>
    const int enumMod = 8;

    private float _speed = 1f;
    /// <summary>
    /// Multiplier on every clip's frame rate; values below 0.01 become 1 and log a warning. Setting
    /// it reschedules the next frame from now, so with a clip speed of 5 and speed 2 the next frame
    /// is due in 0.1 seconds.
    /// </summary>
    public float speed
    {
        get
        {
            return _speed;
        }
        set
        {
            this._speed = value;

            if (value < 0.01f)
            {
                this._speed = 1f;
                UnityEngine.Debug.LogWarning(transform.name + ".....设置的播放速度无效......速度太小了......speed=" + value);
            }


            float speed = 1;
            if (lastClip2D != null)
            {
                speed = lastClip2D.o_speed * _speed;
            }
            lastRefreshTime = Time.time + 1f / speed;
        }
    }
    /// <summary>
    /// Returns this component, so calls shaped like Animator's
    /// GetCurrentAnimatorStateInfo(layer).IsName(name) work against it; layer is ignored.
    /// </summary>
    public C_Animator2D GetCurrentAnimatorStateInfo(int layer)
    {
        return this;
    }

    /// <summary>
    /// True when a clip with that name exists at all, not only when it is the clip playing.
    /// </summary>
    public bool IsName(string name)
    {
        return o_animator.o_clipDic.ContainsKey(name.ToLower());
    }

    /// <summary>
    /// Chooses the child's mesh and records its original scale and position once, then resets it to
    /// a fixed pose. The material is replaced by a new Custom/Role2D one unless it already uses
    /// that shader, and the black-background clearing settings are passed to the shader.
    /// </summary>
    private void S_Init()
    {
        if (anim2d == null)
        {
            anim2d = transform.Find(e_anim2d);
        }

        MeshFilter mesh = anim2d.GetComponent<MeshFilter>();
        if (o_animator.anim2dUseId == 0 && o_animator.anim2dPlane0 != null)
        {
            mesh.mesh = o_animator.anim2dPlane0;
        }
        else if (o_animator.anim2dUseId == 1 && o_animator.anim2dPlane1 != null)
        {
            mesh.mesh = o_animator.anim2dPlane1;
        }

        if (o_animator.anim2d_originScale == Vector3.zero)
        {
            o_animator.anim2d_originScale = anim2d.localScale;
        }
        if (o_animator.anim2d_originPosi == Vector3.zero)
        {
            o_animator.anim2d_originPosi = anim2d.localPosition;
        }

        // This pose is overwritten on the first drawn frame, which positions the child from
        // anim2d_originPosi and scales it from the sprite size.
        anim2d.localPosition = Vector3.zero;
        anim2d.localEulerAngles = new Vector3(0, 0, 0);
        anim2d.localScale = Vector3.one * 0.3f;
        anim2d.Translate(Vector3.forward * -1.77f);

        // Renderer.material returns a per-renderer instance, so the per-frame texture, scale and
        // offset set on it do not reach other objects that use the same material asset.
        material = anim2d.GetComponent<MeshRenderer>().material;
        if (material == null ||
            (material != null && material.shader.name != "Custom/Role2D"))
        {
            Shader _shader = Shader.Find("Custom/Role2D");
            material = new Material(_shader);
            material.color = Color.white;
            anim2d.GetComponent<MeshRenderer>().material = material;
            anim2d.GetComponent<MeshRenderer>().material = material;
        }

        material.SetFloat("_IsClearBlackBack", o_animator.o_isClearBlackBack ? 1 : 0);
        if (o_animator.o_isClearBlackBack)
        {
            material.SetFloat("_clearBlackBackValue", o_animator.o_clearBlackBackValue);
        }

    }

    /// <summary>
    /// Runs once after each enable. It falls back to the first clip in the dictionary when the
    /// default name is missing, which throws if no clip was loaded. A newly created o_2dAngles has
    /// zero rotation, so facing starts at direction 0.
    /// </summary>
    private void S_Start()
    {
        if (lastClip2D == null)
        {
            if (o_animator.o_clipDic.ContainsKey(o_animator.o_defAnimName))
            {
                lastClip2D = o_animator.o_clipDic[o_animator.o_defAnimName];
            }
            else
            {
                lastClip2D = o_animator.o_clipDic.Values.ToArray()[0];
            }
        }

        if (o_2dAngles == null)
        {
            o_2dAngles = new GameObject(e_2dAngles).transform;
        }
    }
    /// <summary>
    /// Registers with the shared driver, and OnDestroy removes it again; disabled instances stay in
    /// the list but are skipped.
    /// </summary>
    private void Start()
    {
        C_2dRoleMono.o_list.Add(this);
    }

    /// <summary>
    /// Per-frame step called by C_2dRoleMono: it derives the direction from o_2dAngles' y rotation,
    /// redraws on a direction change and then advances the frame when it is due.
    /// </summary>
    public void S_Update()
    {
        if (isOnEnable)
        {
            isOnEnable = false;
            S_Start();
        }

        if (o_isEditor)
        {
            if (Input.GetMouseButton(0))
            {
                // Each unit of horizontal mouse movement turns the view by 10 degrees in the
                // negative direction.
                float x = Input.GetAxis("Mouse X") * 10;
                o_2dAngles.localEulerAngles = Vector3.up * (o_2dAngles.localEulerAngles.y - x);
            }
        }

        float eulerAngles = o_2dAngles.localEulerAngles.y;


        // The 22.5-degree shift centres each direction on a multiple of 45: 100 degrees gives
        // (100+360+22.5)%360/45 = 2.72, which is direction 2, and 350 degrees gives 12.5/45, which
        // is direction 0.
        int directionType = (int)((eulerAngles + 360 + 22.5f) % 360 / 45);

        directionType %= enumMod;
        S_RefreshDirection(directionType);



        S_RefreshAnim(lastClip2D, directionType, eulerAngles);
    }
    /// <summary>
    /// Direction of the drawn frame; it is also handed to clips started by SetInteger and
    /// S_PlayNextAnim, so they start facing the same way.
    /// </summary>
    public int last_directionType { get; private set; }
    /// <summary>
    /// Index of the shown frame within the current direction's list. It starts one step outside the
    /// list so that the first advance lands on the first frame, or on the last frame during
    /// playback.
    /// </summary>
    public int palyAnimIndex { get; private set; }
    /// <summary>
    /// Time.time at which the next frame is due: 0 means due now and float.MaxValue means stopped.
    /// </summary>
    public float lastRefreshTime { get; private set; }
    /// <summary>
    /// Acts only while a clip is set; otherwise last_directionType is not updated and the change is
    /// retried on the next frame. The current frame index is redrawn in the new direction, which
    /// logs an error if that direction has fewer frames.
    /// </summary>
    private void S_RefreshDirection(int directionType)
    {
        if (last_directionType != directionType)
        {
            if (lastClip2D != null)
            {
                last_directionType = directionType;

                S_RefreshAnimSetTex(lastClip2D, directionType, palyAnimIndex);

                if (d_DirectionTypeCallback != null)
                {
                    try
                    {
                        d_DirectionTypeCallback(lastClip2D.name, directionType);
                    }
                    catch (Exception ex)
                    {
                        UnityEngine.Debug.LogError("动画方向.回调错误..Message=" + ex.Message + "\nStackTrace=" + ex.StackTrace);
                    }
                }
            }
        }
    }


    /// <summary>
    /// On a clip change, the old clip is reported ended (1) and the new one started (0), the index
    /// is placed just outside the frame list and the timer is zeroed so that a frame draws at once.
    /// Each due step then moves one frame; running past the list ends the clip and starts
    /// o_nextAnimName.
    /// </summary>
    private void S_RefreshAnim(AnimClip2D clip2D, int directionType, float eulerAngles)
    {
        if (clip2D == null)
        {
            return;
        }

        // Bounds come from the frame count of the current direction only.
        AnimUnit2D unit = clip2D.o_uint2Ds[directionType];
        if (unit.o_tex_names.Length == 0)
        {
            UnityEngine.Debug.LogErrorFormat("{0}__{1}__{2}_______动画序列长度==0.....无法播放", o_animator.o_name, clip2D.name, directionType);
            return;
        }

        if (lastClip2D == null || (clip2D.name != lastClip2D.name))
        {//播放指定动画倒头,直接播放最后一个
            if (d_AnimCallback != null && lastClip2D != null)
            {
                try
                {
                    d_AnimCallback(lastClip2D.name, 1);
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.LogError("回调错误..Message=" + ex.Message + "\nStackTrace=" + ex.StackTrace);
                }
            }
            if (d_AnimCallback != null)
            {
                try
                {
                    d_AnimCallback(clip2D.name, 0);
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.LogError("回调错误..Message=" + ex.Message + "\nStackTrace=" + ex.StackTrace);
                }
            }

            if (clip2D.o_isPlayback)
            {
                palyAnimIndex = unit.o_tex_names.Length;
            }
            else
            {
                palyAnimIndex = -1;
            }
            lastClip2D = clip2D;

            lastRefreshTime = 0f;
        }



        if (Time.time < lastRefreshTime)
        {
            return;
        }
        // Schedules the next frame: a clip speed of 5 with component speed 1 gives 0.2 seconds.
        lastRefreshTime = Time.time + 1f / (clip2D.o_speed * _speed);

        // Reverse example with three frames: the index starts at 3 and shows 2, 1 and 0, and the
        // next step reaches -1 and ends the clip.
        if (clip2D.o_isPlayback)
        {
            palyAnimIndex--;
            if (palyAnimIndex < 0)
            {
                if (d_AnimCallback != null)
                {
                    try
                    {
                        d_AnimCallback(clip2D.name, 1);
                    }
                    catch (Exception ex)
                    {
                        UnityEngine.Debug.LogError("回调错误..Message=" + ex.Message + "\nStackTrace=" + ex.StackTrace);
                    }
                }
                // S_PlayNextAnim clears state first, so the ended clip is not reported a second
                // time when the next one starts.
                S_PlayNextAnim(clip2D.o_nextAnimName);
                return;
            }
        }
        else
        {
            // Forward example with three frames: the index goes from -1 to 0, 1 and 2, and the
            // fourth step reaches 3, which ends the clip before anything is drawn.
            palyAnimIndex++;
            if (palyAnimIndex >= unit.o_tex_names.Length)
            {
                if (d_AnimCallback != null)
                {
                    try
                    {
                        d_AnimCallback(clip2D.name, 1);
                    }
                    catch (Exception ex)
                    {
                        UnityEngine.Debug.LogError("回调错误..Message=" + ex.Message + "\nStackTrace=" + ex.StackTrace);
                    }
                }
                S_PlayNextAnim(clip2D.o_nextAnimName);
                return;
            }
        }


        S_RefreshAnimSetTex(clip2D, directionType, palyAnimIndex);


    }
    public string spriteName { get; private set; }
    public string currentAnimName { get; private set; }
    /// <summary>
    /// Draws one frame by giving the material the frame's texture and mapping its pixel rectangle
    /// to UV scale and offset, then sizes and places the child from the sprite size, the clip and
    /// direction offsets and any per-sprite offset. The sprite name and its texture name must be
    /// keys of the lookup tables, because the indexers throw otherwise.
    /// </summary>
    private void S_RefreshAnimSetTex(AnimClip2D clip2D, int directionType, int palyAnimIndex)
    {
        AnimUnit2D unit = clip2D.o_uint2Ds[directionType];
        currentAnimName = clip2D.name;
        if (palyAnimIndex < 0 || palyAnimIndex >= unit.o_tex_names.Length)
        {
            UnityEngine.Debug.LogErrorFormat("2d动画资源出错........{0}..........{1}...{2}...{3}", transform.name, clip2D.name, directionType, palyAnimIndex);
            return;
        }

        spriteName = unit.o_tex_names[palyAnimIndex];

        var t_data = o_animator.o_spriteDataDic[spriteName];

        Vector2 t_spriteSizeData = new Vector2(
       (t_data.rect.width),
       (t_data.rect.height));

        if (t_spriteSizeData == Vector2.zero)
        {
            UnityEngine.Debug.LogErrorFormat("图集设置不正确.....贴图大小等于零.......{0}", o_animator.o_name);
        }
        Texture2D texture2d = o_animator.o_textureDic[t_data.parentName];
        Vector2 vectItemPos = new Vector2(t_data.rect.x, t_data.rect.y);

        // UV example: a 64x64 rect at (128, 64) in a 512x256 texture gives scale (0.125, 0.25) and
        // offset (128/64*0.125, 64/64*0.25) = (0.25, 0.25), which equals x and y divided by the
        // texture's width and height.
        Vector2 spriteSizeData = new Vector2(
            t_spriteSizeData.x / texture2d.width,
            t_spriteSizeData.y / texture2d.height);
        Vector2 _position = new Vector2(
            (vectItemPos.x / t_spriteSizeData.x) * spriteSizeData.x,
            (vectItemPos.y / t_spriteSizeData.y) * spriteSizeData.y);

        if (material == null)
        {
            UnityEngine.Debug.LogError(o_animator.o_name + "_____material==null");
        }
        if (string.IsNullOrEmpty(t_data.parentName))
        {
            UnityEngine.Debug.LogError(o_animator.o_name + "_____sprite==null");
        }

        if (material != null)
        {
            material.SetTexture("_MainTex", texture2d);

            material.SetTextureScale("_MainTex", spriteSizeData);
            material.SetTextureOffset("_MainTex", _position);
        }


        int sd_type = 0;
        if (sd_type == 0)
        {
            // Position is rebuilt from the origin each frame, so the per-sprite translation below
            // never accumulates across frames.
            anim2d.localPosition = (Vector2)o_animator.anim2d_originPosi
                + clip2D.o_offect
                + clip2D.o_posiOffects[directionType];
            anim2d.localScale = new Vector3(
                o_animator.anim2d_originScale.x * t_spriteSizeData.x,
                o_animator.anim2d_originScale.y * t_spriteSizeData.y,
                1) * scaleRatio;

            // The stored offset is negated, divided by the sprite's pixel size and multiplied by
            // the child's local scale and the object's lossy scale, then applied along the child's
            // own axes. For example, an offset of (10, 0) on a 64-pixel-wide sprite with local
            // scale x 1.792 and lossy scale 1 moves the child -0.28 units.
            if (o_animator.o_offectDic.ContainsKey(spriteName))
            {
                var _offect = o_animator.o_offectDic[spriteName];//特效偏移

                _offect = new Vector2(-_offect.x, -_offect.y);

                //offectDatas原始偏移数据1080,1920,由于游戏模型大小与游戏分辨率不一样导致模型偏移非常遥远
                var _scale = anim2d.localScale;
                var _scaleI = transform.lossyScale;
                Vector3 _position2 = new Vector3(
                    _offect.x / t_spriteSizeData.x * (_scale.x) * _scaleI.x,
                    _offect.y / t_spriteSizeData.y * (_scale.y) * _scaleI.y,
                    0);
                anim2d.Translate(_position2);
            }
        }
        else if (sd_type == 1)
        {
            transform.localScale = Vector3.one;
            anim2d.localScale = t_spriteSizeData;

            if (o_animator.o_offectDic.ContainsKey(spriteName))
            {
                var _offect = o_animator.o_offectDic[spriteName];//特效偏移
                _offect = new Vector2(-_offect.x, -_offect.y);

                anim2d.localPosition = _offect;
            }
        }
    }






    #region
    /// <summary>
    /// Returns false and stops advancing when the name is null or is not a clip. Because S_Clear
    /// has already removed the current clip, S_Update draws nothing further and the last frame
    /// stays on screen. Names are matched as given, without lowercasing.
    /// </summary>
    private bool S_PlayNextAnim(string nextAnim)
    {
        S_Clear();

        if (nextAnim == null || !o_animator.o_clipDic.ContainsKey(nextAnim))
        {
            lastRefreshTime = float.MaxValue;
            return false;
        }
        var clip2D = o_animator.o_clipDic[nextAnim];

        S_RefreshAnim(clip2D, last_directionType, -1000);
        return true;
    }

    /// <summary>
    /// Resets playback to no clip, and sets lastKeyTime so that the next SetInteger call is never
    /// treated as a repeat.
    /// </summary>
    private void S_Clear()
    {
        lastKeyTime = int.MinValue;
        palyAnimIndex = 0;

        lastClip2D = null;
        lastRefreshTime = 0f;
    }


    private void OnDestroy()
    {
        C_2dRoleMono.o_list.Remove(this);
    }

    /// <summary>
    /// Only value 1 does anything. Unless o_isEditor is set, a repeat of the same key within three
    /// frames is dropped and refreshes the timestamp: with calls at frames 100 and 102 the second
    /// is dropped, and a call at 105 runs because 102 + 3 is not greater than 105. Unknown names
    /// and the clip already playing are ignored.
    /// </summary>
    public void SetInteger(string key, int value)
    {//动画播放指定方法,播放结束执行next指向
        if (!isActiveAndEnabled)
        {
            return;
        }
        if (!enabled)
        {
            return;
        }

        if (value == 1)
        {
            if (o_isEditor)
            {
                S_Clear();
            }
            else
            {
                if (lastKey == key && lastKeyTime + 3 > Time.frameCount)
                {
                    lastKey = key;
                    lastKeyTime = Time.frameCount;
                    return;
                }
                lastKey = key;
                lastKeyTime = Time.frameCount;
            }
            key = key.ToLower();
            AnimClip2D clip2D = null;
            if (o_animator.o_clipDic.ContainsKey(key))
            {
                clip2D = o_animator.o_clipDic[key];
            }
            if (clip2D != null)
            {//动画,不同当前状态播放,而且优先级处理
                if (lastClip2D != clip2D)
                {
                    // Restarts the timer after a stop, when lastRefreshTime is float.MaxValue.
                    if (lastRefreshTime > 1000f)
                    {
                        lastRefreshTime = Time.time + 1 / (clip2D.o_speed * _speed);
                    }


                    //动作的中断优先级,数值越高中断之前的动画
                    if (!o_isEditor && lastClip2D != null)
                    {
                        // A clip that cannot be broken gives way only to a strictly higher
                        // priority, so 2 replaces 1 but 1 does not replace 1. Resetting
                        // lastKeyTime lets the same request be tried again next frame instead of
                        // being dropped as a repeat.
                        if (!lastClip2D.o_animIsBreak
                            && clip2D.o_animBreakPriority <= lastClip2D.o_animBreakPriority)
                        {
                            lastKeyTime = int.MinValue;
                            return;
                        }
                    }

                    // Draws the new clip's first frame at once in the current facing direction,
                    // because the switch inside S_RefreshAnim zeroes the timer.
                    S_RefreshAnim(clip2D, last_directionType, -1000);
                }
            }
        }
    }

    #endregion




    #region
    /// <summary>
    /// Single driver that steps every registered animator from its own Update. S_Init creates it on
    /// the first Awake, and the static list is shared by all animators.
    /// </summary>
    class C_2dRoleMono : MonoBehaviour
    {

        static C_2dRoleMono mono;
        public static void S_Init()
        {
            if (mono == null)
            {
                mono = new GameObject().AddComponent<C_2dRoleMono>();
                mono.name = "2dRoleMono";
            }
        }

        public static List<C_Animator2D> o_list = new List<C_Animator2D>();

        public void Update()
        {
            for (int i = 0; i < o_list.Count; i++)
            {
                var item = o_list[i];
                if (!item.isActiveAndEnabled) continue;
                item.S_Update();
            }
        }
    }

    #endregion




    /// <summary>
    /// Pixel rectangle of one frame, together with the name of the texture in o_textureDic that it
    /// is cut from.
    /// </summary>
    public struct C_SpriteData
    {
        public string parentName;
        public string name;
        public Rect rect;
    }

}
