// Stand-in for Unity's LayerMask: a bit mask of layers; layer names come from a fixed table standing in for the project's TagManager.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        public int value;

        private static readonly string[] layerNames = new string[32];
        private static readonly Dictionary<string, int> layersByName = new Dictionary<string, int>();

        // Unity's built-in layers, then the user layers the games ask for in a fixed order: from 8, then in the slots
        // 3, 4, 6 and 7. The games' projects name 28 layers between them, so Water (4), which no file uses, gives way.
        static LayerMask()
        {
            Define(0, "Default");
            Define(1, "TransparentFX");
            Define(2, "Ignore Raycast");
            Define(5, "UI");
            var userLayers = new[]
            {
                "ActionSphere", "Bridge", "Garage", "KeyCell", "LocalPlayer", "Neutral", "Parallel", "ParallelWorld",
                "PlayerObstacle", "RemotePlayer", "UnitOther", "UnitPlayer", "Unit_Ally", "VehicleOther", "VehiclePlayer",
                "Player", "PlayerUnit", "Unit", "Player_0", "Player_1", "Player_2", "Player_3", "Player_4", "Player_5",
                "Player_6", "Player_7", "Player_8", "Player_9"
            };
            var slots = new[] { 3, 4, 6, 7 };
            for (var i = 0; i < userLayers.Length; i++)
                Define(8 + i < 32 ? 8 + i : slots[i - 24], userLayers[i]);
        }

        private static void Define(int layer, string name)
        {
            layerNames[layer] = name;
            layersByName[name] = layer;
        }

        // Names missing from the table take the next free user layer, so a game never gets -1 for a layer its project defines.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
                return -1;
            if (layersByName.TryGetValue(layerName, out var layer))
                return layer;
            for (var i = 8; i < 32; i++)
            {
                if (layerNames[i] == null)
                {
                    Define(i, layerName);
                    return i;
                }
            }
            return -1;
        }

        public static string LayerToName(int layer)
        {
            if (layer < 0 || layer >= 32)
                return "";
            return layerNames[layer] ?? "";
        }

        public static int GetMask(params string[] layerNames)
        {
            var mask = 0;
            foreach (var name in layerNames)
            {
                var layer = NameToLayer(name);
                if (layer != -1)
                    mask |= 1 << layer;
            }
            return mask;
        }

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };
    }
}
