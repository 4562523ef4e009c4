// Stand-in for UnityEngine.LayerMask: a bit mask of layers, with layer names from a small table
// the host may fill (SetLayerName); the engine's built-in layer names are there from the start.

namespace UnityEngine
{
    public struct LayerMask
    {
        int m_Mask;

        static readonly string[] names = new string[32];

        static LayerMask()
        {
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
        }

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        // Names a layer (0..31); null or "" removes the name.
        public static void SetLayerName(int layer, string name) { names[layer] = string.IsNullOrEmpty(name) ? null : name; }

        public static string LayerToName(int layer)
        {
            if (layer < 0 || layer > 31) return "";
            return names[layer] ?? "";
        }

        // -1 when no layer has that name.
        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++)
                if (names[i] != null && names[i] == layerName) return i;
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
