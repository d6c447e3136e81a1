// Stand-in for Unity's audio, 2D physics, events, UI, TextMeshPro and Tilemaps, not Unity's code:
// only what the scripts and the example call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    // Prints the clip it would play.
    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Debug.Log($"Sound: {clip.name} at volume {AudioListener.volume}");
    }

    // A box of size at its transform's position.
    public class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);
    }

    public record Collision2D(GameObject gameObject);
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<Action> _listeners = new List<Action>();

        public void AddListener(Action call) => _listeners.Add(call);

        public void RemoveAllListeners() => _listeners.Clear();

        public void Invoke() => Array.ForEach(_listeners.ToArray(), l => l());
    }

    public class UnityEvent<T>
    {
        private readonly List<Action<T>> _listeners = new List<Action<T>>();

        public void AddListener(Action<T> call) => _listeners.Add(call);

        public void Invoke(T arg) => Array.ForEach(_listeners.ToArray(), l => l(arg));
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Slider : MonoBehaviour
    {
        private float _value = 1f;

        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        public float value
        {
            get => _value;
            set
            {
                if (_value != value)
                {
                    _value = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.MonoBehaviour
    {
        public string text;
    }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : ScriptableObject
    {
    }

    // Square cells one unit wide: cell (0, 0) spans world 0..1.
    public class Tilemap : Component
    {
        private readonly Dictionary<Vector3Int, TileBase> _tiles = new Dictionary<Vector3Int, TileBase>();

        public void SetTile(Vector3Int position, TileBase tile) => _tiles[position] = tile;

        public bool HasTile(Vector3Int position) => _tiles.GetValueOrDefault(position) != null;

        public Vector3Int WorldToCell(Vector3 position) => new Vector3Int((int)MathF.Floor(position.x), (int)MathF.Floor(position.y), 0);

        public Vector3 CellToWorld(Vector3Int cell) => new Vector3(cell.x, cell.y, 0);
    }
}

// Only imported by the game's scripts: one empty placeholder type each, so the usings compile.
namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
    }
}

namespace Unity.IO.LowLevel.Unsafe
{
    public static class AsyncReadManager
    {
    }
}
