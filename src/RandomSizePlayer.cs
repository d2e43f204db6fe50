/*
 * The plugin binds its settings in Awake, loads saved furniture sizes from a tab-separated file in
 * the persistent data folder, and applies its Harmony patches. It keeps two maps keyed by object
 * name: the first scale seen for each object, and the scaled size built from it.
 * Update_size_original_dict must have run for a name before Update_size_preset_dict, which reads
 * that first scale. Each new preset rewrites the whole file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using HarmonyLib;
using Unity.Netcode;
using UnityEngine;

namespace RandomSizePlayer;

/// <summary>
/// The plugin the loader creates: settings and saved furniture sizes.
/// </summary>
[BepInPlugin("RandomSizePlayer", "RandomSizePlayer", "1.0.0")]
public class RandomSizePlayer : BaseUnityPlugin
{
    public static RandomSizePlayer Instance;
    /// <summary>
    /// A static logger that hides the base class's instance one; Awake copies the instance logger
    /// into it.
    /// </summary>
    public static new ManualLogSource Logger;
    public ConfigEntry<float> player_width, player_height, player_thickness, player_sharpness, furniture_width, furniture_height, furniture_thickness;
    public ConfigEntry<bool> change_player_size, player_random, lock_player_portion, hide_your_visor, load_preset;
    // Keyed by object name, which stays the same from game to game.
    readonly Dictionary<string, Vector3> size_original_dict = new(), size_preset_dict = new();
    /// <summary>
    /// Worked out on each use, so a persistentDataPath changed before Awake is picked up.
    /// </summary>
    string preset_path => Path.Combine(Application.persistentDataPath, "RandomSizePlayer.txt");

    void Awake()
    {
        Instance = this;
        Logger = base.Logger;
        player_width = Config.Bind("Player", "width", 1f, "Width");
        player_height = Config.Bind("Player", "height", 1f, "Height");
        player_thickness = Config.Bind("Player", "thickness", 1f, "Thickness");
        change_player_size = Config.Bind("Player", "change_size", true, "Resize players");
        player_random = Config.Bind("Player", "random", false, "Random sizes");
        lock_player_portion = Config.Bind("Player", "lock_proportion", false, "Keep proportions");
        player_sharpness = Config.Bind("Player", "sharpness", 1f, "Random size spread");
        furniture_width = Config.Bind("Furniture", "width", 1f, "Width factor");
        furniture_height = Config.Bind("Furniture", "height", 1f, "Height factor");
        furniture_thickness = Config.Bind("Furniture", "thickness", 1f, "Thickness factor");
        load_preset = Config.Bind("Furniture", "load_preset", true, "Load saved sizes");
        hide_your_visor = Config.Bind("Other", "hide_visor", false, "Hide your visor");
        // A saved line: name, x, y and z, split by tabs.
        foreach (string[] f in File.Exists(preset_path) ? File.ReadAllLines(preset_path).Select(l => l.Split('\t')) : [])
            size_preset_dict[f[0]] = new Vector3(float.Parse(f[1]), float.Parse(f[2]), float.Parse(f[3]));
        // PatchAll is reached only if every saved line parsed: a line with fewer than four tab
        // fields, or a value float.Parse rejects, throws out of Awake first.
        new Harmony("RandomSizePlayer").PatchAll();
    }

    /// <summary>
    /// TryAdd keeps the first scale for a name and ignores later ones, so presets are always built
    /// from it and never compound: a Chair first seen at (1, 1, 1) with a width factor of 2 gives
    /// width 2 on every placement, not 4.
    /// </summary>
    public void Update_size_original_dict(NetworkObject obj) => size_original_dict.TryAdd(obj.name, obj.transform.localScale);

    public Vector3 Update_size_preset_dict(NetworkObject obj, float width, float height, float thickness)
    {
        // Throws KeyNotFoundException when no first scale was recorded for this name. With (1, 1,
        // 1) and factors 2, 1, 3 the preset is (2, 1, 3).
        Vector3 o = size_original_dict[obj.name];
        Vector3 preset = size_preset_dict[obj.name] = new Vector3(o.x * width, o.y * height, o.z * thickness);
        // Writes every preset, including those loaded at start, with floats in the current
        // culture, the same culture float.Parse reads them back with.
        File.WriteAllLines(preset_path, size_preset_dict.Select(p => $"{p.Key}\t{p.Value.x}\t{p.Value.y}\t{p.Value.z}"));
        return preset;
    }

    public bool in_preset_dict(NetworkObject obj) => size_preset_dict.ContainsKey(obj.name);

    /// <summary>
    /// Throws when the name has no preset; check in_preset_dict first.
    /// </summary>
    public Vector3 get_preset_from_preset_dict(NetworkObject obj) => size_preset_dict[obj.name];
}
