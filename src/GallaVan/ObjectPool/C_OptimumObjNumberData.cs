/*
 * Keeps per-scene pool sizing data, a start count and a cap per object name, for one named owner.
 * Each scene is stored as a text file at Application.persistentDataPath/<owner name>/<scene>.txt.
 * S_SetCurrentScene loads a scene's file the first time that scene is requested, caches it in
 * o_dataDic and makes it current; later calls reuse the cached copy without rereading. Changes
 * reach disk only when S_Save is called on a scene.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using CS_Util;
using UnityEngine;

namespace GallaVan.ObjectPool
{
    class C_OptimumObjNumberData
    {
        public string o_name;
        public C_SceneData o_currentScene;
        public Dictionary<string, C_SceneData> o_dataDic = new Dictionary<string, C_SceneData>();

        public C_OptimumObjNumberData(string o_name)
        {
            this.o_name = o_name;
        }

        public C_SceneData S_SetCurrentScene(string sceneName)
        {
            if (!o_dataDic.ContainsKey(sceneName))
            {
                var scene = new C_SceneData(sceneName, this);
                scene.S_Load();
                o_dataDic[sceneName] = scene;
            }

            o_currentScene = o_dataDic[sceneName];
            return o_currentScene;
        }

        internal class C_SceneData
        {
            C_OptimumObjNumberData _parent;
            public string o_name;
            public Dictionary<string, C_Data> o_dataDic = new Dictionary<string, C_Data>();

            public C_SceneData(string o_name, C_OptimumObjNumberData _parent)
            {
                this.o_name = o_name;
                this._parent = _parent;
            }

            public void S_Load()
            {
                string fullPath = S_GetFullPath();
                // With no file yet, the scene starts with no entries.
                if (!File.Exists(fullPath))
                    return;
                var contextArray = File.ReadAllLines(fullPath);
                for (int i = 0; i < contextArray.Length; i++)
                {
                    string txt = contextArray[i];
                    // A saved line "<Bullet < 3 < 200" splits on '<', with empty pieces dropped,
                    // into "Bullet ", " 3 " and " 200". The name is trimmed and int.Parse accepts
                    // the surrounding spaces. A later line with the same name overwrites the
                    // earlier one.
                    string[] s = txt.Split(new char[] { '<' }, System.StringSplitOptions.RemoveEmptyEntries);
                    var data = new C_Data();
                    data.o_name = s[0].Trim();
                    data.o_initNumber = int.Parse(s[1]);
                    data.o_maxNumber = int.Parse(s[2]);
                    o_dataDic[data.o_name] = data;
                }
            }

            public void S_Save()
            {
                var context = new StringBuilder();
                var enumerator = o_dataDic.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var o_data = enumerator.Current.Value;
                    context.AppendFormat("<{0} < {1} < {2}\n", o_data.o_name, o_data.o_initNumber, o_data.o_maxNumber);
                }

                // The whole file is rewritten from the dictionary, in its enumeration order.
                File.WriteAllText(S_GetFullPath(), context.ToString());
            }

            string S_GetFullPath()
            {
                var dir = string.Format("{0}", _parent.o_name);
                var _dir = string.Format("{0}/{1}", Application.persistentDataPath, dir);
                // Building the path also creates the owner's folder when it is missing, so S_Load
                // and S_Save both work on a first run.
                if (!Directory.Exists(_dir))
                    Directory.CreateDirectory(_dir);
                return string.Format("{0}/{1}.txt",_dir, o_name);
            }
        }

        internal class C_Data
        {
            public string o_name;
            /// <summary>
            /// Defaults for entries not read from a file: start with 3 and allow up to 200.
            /// </summary>
            public int o_initNumber = 3;
            public int o_maxNumber = 200;
        }
    }
}
