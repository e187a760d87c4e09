/*
 * Extension methods that walk a Transform hierarchy to refresh shaders, shift sorting orders or
 * set a layer on an object and its descendants.
 */
using UnityEngine;

namespace com.zalrotor.airong.utils.view
{
    public static class GameObjectUtils
    {

        public static void AddShadersToObject(this Transform t, bool addOnChildren = true)
        {
            Renderer r = t.GetComponent<Renderer>();
            if (r != null && r.sharedMaterial != null)
            {
                // Looks the shader up again by name and assigns it to sharedMaterial. This changes
                // the material itself, so every renderer using it is affected.
                Shader shader = Shader.Find(r.sharedMaterial.shader.name);
                if (shader)
                    r.sharedMaterial.shader = shader;
                else
                    Utils.log("shader is null = " + r.sharedMaterial.shader.name);
            }

            if (!addOnChildren)
                return;

            foreach (Transform child in t)
                AddShadersToObject(child);
        }

        public static void SetOrderInLayer(this Transform t, int orderInLayer)
        {
            Renderer r = t.GetComponent<Renderer>();
            if (r != null && r.sharedMaterial != null)
                r.sortingOrder += orderInLayer;

            foreach (Transform child in t)
                SetOrderInLayer(child, orderInLayer);
        }

        public static void AddLayerToObject(this GameObject go, string layerName, bool addOnChildren = true)
        {
            // Sets the layer on the root and, unless addOnChildren is false, on every descendant.
            go.layer = LayerMask.NameToLayer(layerName);

            if (!addOnChildren)
                return;

            foreach (Transform child in go.transform)
                AddLayerToObject(child.gameObject, layerName);
        }
    }
}
