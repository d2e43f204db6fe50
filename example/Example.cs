/*
 * Runs the plugin by hand on a host with random player sizes and a 1.5 furniture height factor,
 * then prints the table's scale after round start, a new player's scale, and the table's scale
 * after placement.
 */
#:project ../src/RandomSizePlayer.csproj
#:property PublishAot=false
// Plays the host's part.
using Unity.Netcode;
using UnityEngine;
using static System.Console;

// Adding the component runs Awake, which binds the settings set just below.
var plugin = new GameObject("plugin").AddComponent<RandomSizePlayer.RandomSizePlayer>();
plugin.player_random.Value = true;
plugin.furniture_height.Value = 1.5f;
// The host must exist before the table, because a network object registers itself with the
// manager's singleton as it wakes.
new GameObject("host").AddComponent<NetworkManager>().IsServer = true;
var table = new GameObject("Table").AddComponent<NetworkObject>();
var round = new GameObject("round").AddComponent<StartOfRound>();
round.SendMessage("Start");
WriteLine(table.transform.localScale);
round.localPlayerController = new GameObject("player").AddComponent<GameNetcodeStuff.PlayerControllerB>();
WriteLine(round.localPlayerController.transform.localScale);
new ShipBuildModeManager().PlaceShipObjectServerRpc(default, default, new(table), 0);
WriteLine(table.transform.localScale);
