// Stand-in for Unity's built-in components and assets: plain holders of data, with no renderer, audio device or physics.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main { get { return Engine.All().Where(go => go.activeInHierarchy && go.CompareTag("MainCamera")).Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c); } }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Animator : Behaviour { }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        byte[] rgba;
        /// <summary>
        /// Writable here; in Unity isReadable is read-only and set by import settings.
        /// </summary>
        public bool isReadable = true;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            rgba = new byte[width * height * 4];
        }

        public Color GetPixel(int x, int y)
        {
            if (!isReadable) throw new UnityException("Texture '" + name + "' is not readable, the texture memory can not be accessed from scripts. You can make the texture readable in the Texture Import Settings.");
            // Out-of-range coordinates throw here; Unity clamps or repeats them by wrap mode.
            int i = (y * width + x) * 4;
            return new Color(rgba[i] / 255f, rgba[i + 1] / 255f, rgba[i + 2] / 255f, rgba[i + 3] / 255f);
        }

        public byte[] EncodeToPNG()
        {
            var stream = new MemoryStream();
            new ImageWriter().WritePng(rgba, width, height, ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }

        public byte[] EncodeToJPG()
        {
            var stream = new MemoryStream();
            new ImageWriter().WriteJpg(rgba, width, height, ColorComponents.RedGreenBlueAlpha, stream, 75);
            return stream.ToArray();
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, playOnAwake = true;
        public float volume = 1;
        bool paused;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Nothing plays, and isPlaying stays true until Stop or Pause even for a non-looping clip,
        /// which stops at its end in Unity.
        /// </summary>
        public void Play() { isPlaying = true; paused = false; }
        public void Pause() { paused = isPlaying; isPlaying = false; }
        public void UnPause() { if (paused) isPlaying = true; paused = false; }
        public void Stop() { isPlaying = paused = false; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool blocksRaycasts = true, interactable = true;
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData;
    }

    public class TerrainData : Object
    {
        float[,,] alphamaps = new float[0, 0, 0];
        public Vector3 size;
        public int alphamapWidth { get { return alphamaps.GetLength(1); } }
        public int alphamapHeight { get { return alphamaps.GetLength(0); } }

        /// <summary>
        /// x and y are ignored and the whole map, size included, is replaced; Unity writes the
        /// block at that offset into a fixed-size map.
        /// </summary>
        public void SetAlphamaps(int x, int y, float[,,] map) { alphamaps = (float[,,])map.Clone(); }

        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            var map = new float[height, width, alphamaps.GetLength(2)];
            for (int i = 0; i < height; i++)
                for (int j = 0; j < width; j++)
                    for (int k = 0; k < map.GetLength(2); k++) map[i, j, k] = alphamaps[y + i, x + j, k];
            return map;
        }
    }

    public class Collider : Component { }
    public class Collider2D : Behaviour { }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    // Nothing is hit: there is no physics here.
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { hitInfo = default(RaycastHit); return false; }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return default(RaycastHit2D); }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour { public Color color = Color.white; }

    public class Text : Behaviour
    {
        public string text = "";
        public int fontSize = 14;
        public Color color = Color.black;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
        ToggleGroup toggleGroup;

        public ToggleGroup group
        {
            get { return toggleGroup; }
            // Turning one toggle on never turns the others off here, unlike Unity's ToggleGroup.
            set { toggleGroup?.toggles.Remove(this); toggleGroup = value; value?.toggles.Add(this); }
        }
    }

    public class ToggleGroup : Behaviour
    {
        [NonSerialized] internal List<Toggle> toggles = new List<Toggle>();
        public IEnumerable<Toggle> ActiveToggles() { return toggles.Where(t => t.isOn); }
    }

    public class VerticalLayoutGroup : Behaviour { }
    public class ContentSizeFitter : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get { return Object.FindObjectOfType<EventSystem>(); } }
        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

        // Nothing is hit: there is no renderer here.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { raycastResults.Clear(); }
    }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult { public GameObject gameObject; }
}
