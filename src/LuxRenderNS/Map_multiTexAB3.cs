/*
 * Shows the map's tile window: 24 quads, 6 tiles across and 4 down around the core tile, each
 * with its own material. Tiles lie on the xz plane like MapCreateMgr's tile positions: tile (x, y)
 * is centred at (size / 2 + size * x, 0, size * colCount - size / 2 - size * y).
 */
using UnityEngine;

namespace LuxRenderNS
{
    public class Map_multiTexAB3 : MonoBehaviour
    {
        const int windowWidth = 6;
        const int windowCount = 24;

        private int colCount;
        private float boxSize;
        private MeshRenderer[] quads;

        public static Map_multiTexAB3 S_Caratade(Transform parent)
        {
            GameObject go = new GameObject("Map_multiTexAB3");
            go.transform.SetParent(parent, false);
            return go.AddComponent<Map_multiTexAB3>();
        }

        public void S_Init(int rowCount, int colCount, float boxSize)
        {
            this.colCount = colCount;
            this.boxSize = boxSize;
            if (quads == null)
            {
                quads = new MeshRenderer[windowCount];
                Shader shader = Shader.Find("Unlit/Texture");
                for (int i = 0; i < windowCount; i++)
                {
                    GameObject go = new GameObject("tile_" + i);
                    go.transform.SetParent(transform, false);
                    go.AddComponent<MeshFilter>();
                    quads[i] = go.AddComponent<MeshRenderer>();
                    quads[i].material = new Material(shader);
                }
            }
            float h = boxSize / 2;
            Mesh mesh = new Mesh();
            mesh.vertices = new Vector3[] { new Vector3(-h, 0, -h), new Vector3(-h, 0, h), new Vector3(h, 0, h), new Vector3(h, 0, -h) };
            mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) };
            mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
            for (int i = 0; i < windowCount; i++)
            {
                quads[i].GetComponent<MeshFilter>().sharedMesh = mesh;
            }
        }

        /// <summary>
        /// textures[i] is the tile at column coreX + i % 6 - 2 and row coreY + i / 6 - 2.
        /// </summary>
        public void S_SetTexture(int coreX, int coreY, Texture2D[] textures)
        {
            for (int i = 0; i < windowCount; i++)
            {
                int x = coreX + i % windowWidth - 2;
                int y = coreY + i / windowWidth - 2;
                quads[i].transform.localPosition = new Vector3(boxSize / 2 + boxSize * x, 0, boxSize * colCount - boxSize / 2 - boxSize * y);
                quads[i].material.mainTexture = textures[i];
            }
        }
    }
}
