// Stand-ins for Unity, Unity Netcode, BepInEx and the game.
using System;
using System.Collections.Generic;
using System.Reflection;
using BepInEx.Configuration;
using BepInEx.Logging;
using Unity.Netcode;
using UnityEngine;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z);

    public class Transform { public Vector3 position, localScale = new(1, 1, 1); }

    public class MonoBehaviour
    {
        public string name;
        public Transform transform = new();
        /// <summary>
        /// Only non-public methods of this one component are found, and a missing method does
        /// nothing; Unity also looks at every component of the object and at public methods.
        /// </summary>
        public void SendMessage(string methodName) => GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public class GameObject(string name)
    {
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new() { name = name };
            component.SendMessage("Awake");
            return component;
        }
    }

    public static class Mathf { public static float Exp(float power) => MathF.Exp(power); }

    public static class Random { public static float Range(float minInclusive, float maxInclusive) => minInclusive + System.Random.Shared.NextSingle() * (maxInclusive - minInclusive); }

    public static class Application { public static string persistentDataPath = System.IO.Path.GetTempPath(); }
}

namespace Unity.Netcode
{
    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager Singleton;
        public bool IsServer;
        public NetworkSpawnManager SpawnManager = new();
        void Awake() => Singleton = this;
    }

    public class NetworkSpawnManager { public Dictionary<ulong, NetworkObject> SpawnedObjects = new(); }

    public class NetworkBehaviour : MonoBehaviour { public NetworkManager NetworkManager => NetworkManager.Singleton; }

    public class NetworkObject : MonoBehaviour
    {
        static ulong count;
        public ulong NetworkObjectId = ++count;
        void Awake() => NetworkManager.Singleton.SpawnManager.SpawnedObjects[NetworkObjectId] = this;
    }

    public struct NetworkObjectReference(NetworkObject obj)
    {
        public bool TryGet(out NetworkObject networkObject) => NetworkManager.Singleton.SpawnManager.SpawnedObjects.TryGetValue(obj.NetworkObjectId, out networkObject);
    }
}

namespace BepInEx
{
    public class BepInPlugin : Attribute { public BepInPlugin(string GUID, string Name, string Version) { } }

    public class BaseUnityPlugin : MonoBehaviour { public ConfigFile Config = new(); protected ManualLogSource Logger = new(); }
}

namespace BepInEx.Configuration
{
    /// <summary>
    /// Each call returns a new entry holding the default and never reads or saves a file, whereas
    /// BepInEx loads the stored value from the config file.
    /// </summary>
    public class ConfigFile { public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description) => new() { Value = defaultValue }; }

    public class ConfigEntry<T> { public T Value; }
}

namespace BepInEx.Logging
{
    public class ManualLogSource { public void LogInfo(object data) => Console.WriteLine(data); }
}

public class StartOfRound : NetworkBehaviour
{
    public static StartOfRound Instance;
    public GameNetcodeStuff.PlayerControllerB localPlayerController;
    void Awake() => Instance = this;
    void Start() { }
}

public class ShipBuildModeManager : NetworkBehaviour { public void PlaceShipObjectServerRpc(Vector3 newPosition, Vector3 newRotation, NetworkObjectReference objectRef, int playerWhoMoved) { } }

namespace GameNetcodeStuff
{
    public class PlayerControllerB : NetworkBehaviour
    {
        public ulong playerClientId;
        public Transform localVisorTargetPoint = new();
        void Awake() { }
    }
}
