// Stand-in for Unity's UI, event system, sprites and sound. The speaker stand-in prints each clip's name.
using System;

namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1);
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Component
    {
        // スピーカーの代わりにクリップの名前を出す
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public float fillAmount = 1f;
        public Color color = new Color(1, 1, 1);
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        /// <summary>
        /// A plain Action here, not Unity's ButtonClickedEvent with AddListener.
        /// </summary>
        public Action onClick;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        public GameObject currentSelectedGameObject { get; private set; }

        void OnEnable()
        {
            current = this;
        }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}
