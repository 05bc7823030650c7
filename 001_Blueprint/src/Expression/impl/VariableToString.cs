/*
 * Turns a value into text, choosing the format by the Type passed in. Vector, rect and color
 * components are joined with commas, and scene objects give their name. Textures and materials
 * give their name after a fixed folder prefix, and any other type falls back to ToString.
 */
using UnityEngine;
using System;

namespace Expression.impl
{
    public class VariableToString
    {
        /// <summary>
        /// Prefix put before the names of all three texture types, e.g. a texture named "Wood"
        /// gives "BlueTexture/Wood".
        /// </summary>
        private string _textureDir = "BlueTexture/";
        /// <summary>
        /// Prefix put before material names in the same way.
        /// </summary>
        private string _materialDir = "BlueMaterial/";

        public VariableToString()
        {

        }
        
        /// <summary>
        /// The branch is chosen by t, not by the runtime type of value, so value must really be of
        /// that type or the cast throws. Float components use the default ToString, so the decimal
        /// separator follows the current culture.
        /// </summary>
        public string GetString(Type t, object value)
        {
            if (value == null)
            {
                return "null";
            }

            //vector3类型的返回每个参数，如1.0,1.0,2.0
            if (t == typeof(Vector3))
            {
                Vector3 v3 = (Vector3)value;
                // Example: Vector3(1, 1, 2.5) gives "1,1,2.5".
                return v3.x + "," + v3.y + "," + v3.z;
            }
            if (t == typeof(Vector2))
            {
                Vector2 v2 = (Vector2)value;
                return v2.x + "," + v2.y;
            }
            if (t == typeof(Vector4))
            {
                Vector4 v4 = (Vector4)value;
                return v4.x + "," + v4.y + "," + v4.z + "," + v4.w;
            }
            if (t == typeof(Rect))
            {
                Rect rect = (Rect)value;
                return rect.x + "," + rect.y + "," + rect.width + "," + rect.height;
            }
            if (t == typeof(Color))
            {
                Color color = (Color)value;
                return color.r + "," + color.g + "," + color.b + "," + color.a;
            }
            if (t == typeof(GameObject))
            {
                if (value == null)
                {
                    return "null";
                }
                GameObject gameObject = (GameObject)value;
                return gameObject.name;
            }
            if (t == typeof(Transform))
            {
                if (value == null)
                {
                    return "null";
                }
                Transform transform = (Transform)value;
                return transform.name;
            }
            // The type must match exactly, so each texture class needs its own branch even though
            // all three share one prefix.
            if (t == typeof(Texture))
            {
                Texture tex = (Texture)value;
                return _textureDir + tex.name;
            }
            if (t == typeof(Texture2D))
            {
                Texture2D tex = (Texture2D)value;
                return _textureDir + tex.name;
            }
            if (t == typeof(Texture3D))
            {
                Texture3D tex = (Texture3D)value;
                return _textureDir + tex.name;
            }
            if (t == typeof(Material))
            {
                Material mat = (Material)value;
                return _materialDir + mat.name;
            }
            // Covers every type not listed above, e.g. an int 5 gives "5" and a bool gives "True".
            return value.ToString();
        }
    }
}
