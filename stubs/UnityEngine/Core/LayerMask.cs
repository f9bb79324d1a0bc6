// Stand-in for UnityEngine.LayerMask (Unity engine): layer names of the game's project settings.
namespace UnityEngine
{
    public struct LayerMask
    {
        // Unity's built-in layers 0-5 and the game's own layers.
        private static readonly string[] Layers =
        {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", "Connection", "Flags", "Tile", "Trees"
        };

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < Layers.Length; i++)
            {
                if (Layers[i] == layerName)
                {
                    return i;
                }
            }
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer != -1)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }
}
