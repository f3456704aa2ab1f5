// Stand-in for Unity's UnityEngine.LayerMask (the engine is not available here).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        // Unity's built-in layers plus the game's (Enemy 9: enemies' bodies, Player 13, ground layers 27-31).
        static readonly string[] names = new string[32];
        /// <summary>
        /// The layer names are fixed in this stub, whereas Unity reads them from the project's
        /// layer settings.
        /// </summary>
        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
            names[9] = "Enemy"; names[13] = "Player"; names[20] = "AttackPlayer"; names[21] = "AttackEnemy";
            names[27] = "Platform"; names[28] = "Obstruct"; names[29] = "Ground"; names[31] = "Wall";
        }

        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };

        public static int NameToLayer(string name) => Array.IndexOf(names, name);
        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? names[layer] ?? "" : "";
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }
}
