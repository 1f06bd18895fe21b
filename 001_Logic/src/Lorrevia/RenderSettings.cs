/*
 * Holds a set of scene rendering values (ambient light, fog, flare, halo and skybox) as plain
 * get/set properties with no validation or side effects. Nothing here pushes them to the engine,
 * so a caller has to copy them across itself.
 */
using UnityEngine;

namespace Lorrevia
{
    /// <summary>
    /// Within namespace Lorrevia this name hides UnityEngine.RenderSettings, so the engine class
    /// must be written fully qualified.
    /// </summary>
    class RenderSettings
    {
        private Color ambientLight;
        private Color fogColor;
        private float flareFadeSpeed;
        private float flareStrength;
        private float fogDensity;
        private float fogStartDistance;
        private float fogEndDistance;
        private float haloStrength;
        private bool fog;
        private FogMode fogMode;
        private Material skybox;

        /// <summary>
        /// Only the two colours, the fog flag and the fog mode get explicit defaults. The float
        /// fields stay at 0 and Skybox stays null until set, so fog start and end distances are
        /// both 0 unless assigned.
        /// </summary>
        public RenderSettings()
        {
            ambientLight = Color.grey;
            fogColor = Color.grey;
            fog = false;
            fogMode = FogMode.Linear;
        }

        public Color AmbientLight { get { return ambientLight; } set { ambientLight = value; } }
        public Color FogColor { get { return fogColor; } set { fogColor = value; } }
        public float FlareFadeSpeed { get { return flareFadeSpeed; } set { flareFadeSpeed = value; } }
        public float FlareStrength { get { return flareStrength; } set { flareStrength = value; } }
        public float FogDensity { get { return fogDensity; } set { fogDensity = value; } }
        public float FogStartDistance { get { return fogStartDistance; } set { fogStartDistance = value; } }
        public float FogEndDistance { get { return fogEndDistance; } set { fogEndDistance = value; } }
        public float HaloStrength { get { return haloStrength; } set { haloStrength = value; } }
        public bool Fog { get { return fog; } set { fog = value; } }
        public FogMode FogMode { get { return fogMode; } set { fogMode = value; } }
        public Material Skybox { get { return skybox; } set { skybox = value; } }
    }
}
