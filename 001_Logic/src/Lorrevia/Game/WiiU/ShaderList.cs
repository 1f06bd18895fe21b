using System.Collections.Generic;
using UnityEngine;

namespace Lorrevia.Game.WiiU
{
    /// <summary>
    /// Shaders that need the grab-pass fix on the console, kept as an asset.
    /// </summary>
    public class ShaderList : ScriptableObject
    {
        public List<Shader> Shaders = new List<Shader>();
    }
}
