// Stand-in for UnityEngine.LayerMask (Unity engine): layer bit masks and the project's layer-name table.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        // Unity's built-in layers, then the project's user layers from 8 on (the names the code asks for).
        static readonly string[] _names = BuildNames();

        static string[] BuildNames()
        {
            // The names come from this fixed table, whereas Unity reads them from the project's
            // layer settings, so a layer defined only in the editor is unknown here.
            var names = new string[32];
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            var user = new[]
            {
                "Grid", "BubblesFalling", "Projectiles", "ScreenTop", "BackgroundFalling", "Background",
                "InvulnerableProjectiles", "GridIgnoreProjectiles", "SegmentedConnections", "Bouncers",
            };
            for (int i = 0; i < user.Length; i++) names[8 + i] = user[i];
            return names;
        }

        int _mask;

        public int value
        {
            get { return _mask; }
            set { _mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask._mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask m;
            m._mask = intVal;
            return m;
        }

        public static string LayerToName(int layer)
        {
            if (layer < 0 || layer >= 32) return "";
            return _names[layer] ?? "";
        }

        public static int NameToLayer(string layerName)
        {
            if (layerName == null) return -1;
            for (int i = 0; i < 32; i++)
                if (_names[i] == layerName) return i;
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            if (layerNames == null) return 0;
            foreach (var n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
