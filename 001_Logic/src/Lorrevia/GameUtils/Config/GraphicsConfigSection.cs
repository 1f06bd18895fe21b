/*
 * Stores the quality level, vsync and screen layout under Graphics, with typed properties over the
 * named parameters. Apply pushes quality and vsync to Unity's QualitySettings. The screen layout
 * is only stored and read through WiiUScreen. There is no Gather, so a change must go through the
 * properties to be saved.
 */
using UnityEngine;

namespace Lorrevia.GameUtils.Config
{
    public class GraphicsConfigSection : ConfigSection
    {
        /// <summary>
        /// Where the game is drawn: on the TV with the map on the GamePad (TVMap), or on the GamePad.
        /// </summary>
        public enum WiiUScreens
        {
            TVMap,
            Gamepad
        }

        public GraphicsConfigSection()
            : base("Graphics")
        {
            AddItem(ConfigParameter.CreateIntParameter("Quality", QualitySettings.GetQualityLevel()));
            AddItem(ConfigParameter.CreateBoolParameter("VSync", false));
            AddItem(ConfigParameter.CreateIntParameter("WiiUScreen", (int)WiiUScreens.TVMap));
        }

        public int Quality
        {
            get { return GetItem<int>("Quality").Value; }
            set { GetItem<int>("Quality").Value = value; }
        }

        public bool VSync
        {
            get { return GetItem<bool>("VSync").Value; }
            set { GetItem<bool>("VSync").Value = value; }
        }

        public WiiUScreens WiiUScreen
        {
            // Stored as an int, and the cast takes any saved number as it stands: 5 gives an enum
            // value with no name.
            get { return (WiiUScreens)GetItem<int>("WiiUScreen").Value; }
            set { GetItem<int>("WiiUScreen").Value = (int)value; }
        }

        public override void Apply()
        {
            QualitySettings.SetQualityLevel(Quality);
            // 1 syncs each frame to a vertical blank; 0 turns sync off.
            QualitySettings.vSyncCount = VSync ? 1 : 0;
        }
    }
}
