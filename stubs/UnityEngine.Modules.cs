// Stand-in for the Unity engine's UI, event system, scene management and serialization modules
// (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.SceneManagement, UnityEngine.Serialization):
// plain replacements with only the members that the project and its host call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    /// <summary>Draws a sprite on the UI.</summary>
    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>What the event system hands to a pointer handler.</summary>
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>A loaded scene.</summary>
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>
    /// Keeps the loaded scenes; unloading one destroys its objects and is done a frame later.
    /// </summary>
    public static class SceneManager
    {
        private static readonly List<string> _loaded = new List<string>();

        public static Scene CreateScene(string sceneName)
        {
            _loaded.Add(sceneName);
            return new Scene { name = sceneName };
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            go.sceneName = scene.name;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            if (!_loaded.Remove(sceneName))
            {
                Debug.LogError($"Scene to unload is invalid: {sceneName}");
                return null;
            }
            GameObject.all.Where(o => o.transform.parent is null && o.sceneName == sceneName).ToList()
                .ForEach(o => o.DestroyNow());
            return new AsyncOperation { doneFrame = EngineHost.frameCount + 1 };
        }

        internal static void Clear()
        {
            _loaded.Clear();
        }
    }
}

namespace UnityEngine.Serialization
{
    /// <summary>The name a serialized field had before.</summary>
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}
