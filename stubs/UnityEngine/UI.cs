// Stand-in for Unity's UI (UnityEngine.UI and UnityEngine.Events): graphics hold their text, sprite
// and colour; a button's onClick runs its listeners when the host taps it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke()
        {
            foreach (var call in listeners.ToList())
                try { call(); } catch (System.Exception e) { Debug.LogException(e); }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        string textValue = "";
        /// <summary>Null reads "", as in Unity.</summary>
        public string text { get => textValue; set => textValue = value ?? ""; }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
        /// <summary>The Image on the same object (added when there is none).</summary>
        public Image image => GetComponent<Image>() ?? gameObject.AddComponent<Image>();
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }
}
