using UnityEngine;
using UnityEngine.UI;

namespace CALLAVEL
{
    /// <summary>
    /// Class with extension methods of general use
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Sets alpha component of texture with p_transparency.
        /// </summary>
        /// <param name="p_image">Texture to update transparency</param>
        /// <param name="p_transparency">New alpha value</param>
        public static void SetTransparency(this Graphic p_image, float p_transparency)
        {
            // A null graphic is silently ignored.
            if (p_image != null)
            {
                // Color is a struct, so it must be copied, changed and assigned back.
                Color color = p_image.color;
                color.a = p_transparency;
                p_image.color = color;
            }
        }
    }
}
