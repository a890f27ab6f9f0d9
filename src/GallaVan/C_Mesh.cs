/*
 * Unity helpers: one computes a world-space box around all mesh-rendered children of a Transform,
 * and the other moves every object under a root that carries a Renderer to a given layer.
 */
using System;
using UnityEngine;
using System.Linq;

namespace GallaVan
{
    public static class C_Mesh
    {
        /// <summary>
        /// 获取所有Mesh模型的包围盒
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static Bounds S_GetBoundsSise(this Transform parent)
        {
            Vector3 center = Vector3.zero;
            Renderer[] renderers = parent.GetComponentsInChildren<Renderer>();

            Type meshRenderer = typeof(MeshRenderer);
            Type skinMeshRenderer = typeof(SkinnedMeshRenderer);

            // Exact type match, so other Renderer types, and subclasses of these two, are skipped.
            renderers = renderers.Where((n) =>
            {
                return n.GetType() == meshRenderer || n.GetType() == skinMeshRenderer;
            }).ToArray();

            foreach (var item in renderers)
            {
                center += item.bounds.center;
            }
            // With no matching renderers, the result is a zero-size box at the origin.
            if (renderers.Length > 0)
                center /= renderers.Length;
            // The box starts with zero size at the mean of the renderer centers, then grows to
            // cover every renderer's bounds.
            Bounds bounds = new Bounds(center, Vector3.zero);
            foreach (var item in renderers)
            {
                bounds.Encapsulate(item.bounds);
            }
            return bounds;
        }


        /// <summary>
        /// 设置层级
        /// </summary>
        /// <param name="root"></param>
        /// <param name="layer"></param>
        public static void S_SetLayer(GameObject root,int layer)
        {
            // Only objects holding a Renderer change layer; the root and children without one keep
            // theirs.
            Renderer[] renderers = root.GetComponentsInChildren<Renderer>();
            foreach (var item in renderers)
            {
                item.gameObject.layer = layer;
            }
        }


    }
}
