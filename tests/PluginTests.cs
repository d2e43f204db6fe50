/*
 * The static constructor points the data folder at a new temp directory, writes one saved size for
 * the name Saved, creates the plugin so it loads that line, and starts a round with a local
 * player. Each test gets its own server-side manager, but the plugin and its settings are shared,
 * so a value one test sets stays set for the tests after it.
 */
using System.IO;
using GameNetcodeStuff;
using Unity.Netcode;
using UnityEngine;
using Xunit;

/// <summary>
/// Loads the plugin once as the loader does and runs each job on a host.
/// </summary>
public class PluginTests
{
    static readonly Vector3 one = new(1, 1, 1);
    static readonly RandomSizePlayer.RandomSizePlayer plugin;
    static string file => Application.persistentDataPath + "/RandomSizePlayer.txt";
    /// <summary>
    /// xUnit makes a new instance for each test, so each test's manager becomes the singleton and
    /// starts with an empty map of spawned objects.
    /// </summary>
    readonly NetworkManager host = new GameObject("host").AddComponent<NetworkManager>();

    static PluginTests()
    {
        // This must come before the plugin is created, since Awake reads the saved sizes from this
        // folder.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(file, "Saved\t2\t3\t4");
        plugin = new GameObject("plugin").AddComponent<RandomSizePlayer.RandomSizePlayer>();
        // The local player is made with new rather than AddComponent, so no Awake runs for it.
        new GameObject("round").AddComponent<StartOfRound>().localPlayerController = new();
    }

    public PluginTests() => host.IsServer = true;

    static PlayerControllerB Spawn() => new GameObject("player").AddComponent<PlayerControllerB>();

    [Fact]
    public void Host_sizes_players_and_all_hide_the_visor()
    {
        plugin.hide_your_visor.Value = true;
        (plugin.player_width.Value, plugin.player_height.Value, plugin.player_thickness.Value) = (2, 3, 4);
        Assert.Equal(new Vector3(2, 3, 4), Spawn().transform.localScale);
        // Sharpness 0 puts each axis mid-curve.
        plugin.player_random.Value = true;
        plugin.player_sharpness.Value = 0;
        Assert.Equal(new Vector3(0.8f, 0.9f, 0.825f), Spawn().transform.localScale);
        plugin.lock_player_portion.Value = true;
        // With proportions locked all three axes get one value.
        Assert.Equal(new Vector3(0.9f, 0.9f, 0.9f), Spawn().transform.localScale);
        plugin.change_player_size.Value = false;
        Assert.Equal(one, Spawn().transform.localScale);
        plugin.change_player_size.Value = true;
        // Hiding the visor is still on from the top of this test, so the client below is left at
        // unit scale yet its visor point is still moved.
        host.IsServer = false;
        PlayerControllerB client = Spawn();
        Assert.Equal(one, client.transform.localScale);
        Assert.Equal(new Vector3(0, 0, 1000), client.localVisorTargetPoint.position);
    }

    [Fact]
    public void Host_placement_scales_and_saves_furniture()
    {
        (plugin.furniture_width.Value, plugin.furniture_thickness.Value) = (2, 3);
        NetworkObject chair = new GameObject("Chair").AddComponent<NetworkObject>();
        void Place(int player) => new ShipBuildModeManager().PlaceShipObjectServerRpc(default, default, new(chair), player);
        // A move by player 1 is expected to leave the scale alone; only player 0's moves resize.
        Place(1);
        Assert.Equal(one, chair.transform.localScale);
        // Placing again must not compound.
        Place(0);
        Place(0);
        // Height keeps its default factor of 1, so the first scale (1, 1, 1) gives (2, 1, 3), and
        // the second placement gives the same.
        Assert.Equal(new Vector3(2, 1, 3), chair.transform.localScale);
        Assert.Contains("Chair\t2\t1\t3", File.ReadAllText(file));
    }

    [Fact]
    public void Round_start_puts_saved_sizes_back_unless_off()
    {
        // The name matches the line the static constructor saved.
        NetworkObject saved = new GameObject("Saved").AddComponent<NetworkObject>();
        plugin.load_preset.Value = false;
        // With loading off, the saved (2, 3, 4) must not be applied.
        StartOfRound.Instance.SendMessage("Start");
        Assert.Equal(one, saved.transform.localScale);
        plugin.load_preset.Value = true;
        StartOfRound.Instance.SendMessage("Start");
        Assert.Equal(new Vector3(2, 3, 4), saved.transform.localScale);
    }
}
