// A stand-in for Unity's UI, EventSystems and Events packages and for TextMesh Pro: components that
// hold their state; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool blocksRaycasts { get; set; } = true;
        public bool interactable { get; set; } = true;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>Listeners added in code, and the persistent ones a scene or prefab file holds: a target object and its call.</summary>
    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        private readonly List<KeyValuePair<Object, Action<Object>>> persistent = new List<KeyValuePair<Object, Action<Object>>>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        /// <summary>What a scene's event entry does: the call goes to target, or to its copy in an instantiated prefab.</summary>
        public void AddPersistentListener<T>(T target, Action<T> call) where T : Object { persistent.Add(new KeyValuePair<Object, Action<Object>>(target, o => call((T)o))); }
        public void Invoke()
        {
            foreach (var p in persistent.ToArray()) p.Value(p.Key);
            foreach (UnityAction l in listeners.ToArray()) l();
        }
        internal void copyFrom(UnityEvent source, Func<object, object> remap)
        {
            foreach (var p in source.persistent) persistent.Add(new KeyValuePair<Object, Action<Object>>((Object)remap(p.Key), p.Value));
            listeners.AddRange(source.listeners);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnCanvasGroupChanged() { }
    }

    public class PointerEventData { }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform), typeof(CanvasRenderer))]
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public bool supportRichText { get; set; } = true;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; private set; } = new UnityEvent();
        /// <summary>What a click on the button does.</summary>
        public void Press() { if (interactable && isActiveAndEnabled) onClick.Invoke(); }
    }

    public class Slider : Selectable
    {
        private float current;
        public float minValue { get; set; } = 0f;
        public float maxValue { get; set; } = 1f;
        public bool wholeNumbers { get; set; }
        public float value
        {
            get { return current; }
            set
            {
                // Clamping and rounding match Unity, but this stub raises no onValueChanged, and a
                // later change to minValue or maxValue does not re-clamp the stored value as
                // Unity's Slider does.
                float v = Mathf.Clamp(value, minValue, maxValue);
                current = wholeNumbers ? Mathf.Round(v) : v;
            }
        }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
        /// <summary>
        /// Both calls do nothing in this stub; in Unity they select the field and start editing it.
        /// </summary>
        public void Select() { }
        public void ActivateInputField() { }
    }

    public class Outline : UIBehaviour
    {
        public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5f);
    }

    public class GraphicRaycaster : UIBehaviour { }

    public class VertexHelper
    {
        private readonly List<Vector3> positions = new List<Vector3>();
        private readonly List<Vector2> uvs = new List<Vector2>();
        private readonly List<int> indices = new List<int>();
        public int currentVertCount { get { return positions.Count; } }
        /// <summary>
        /// The color argument is dropped, so FillMesh writes no vertex colors; Unity keeps each
        /// vertex's color and fills the mesh's colors with them.
        /// </summary>
        public void AddVert(Vector3 position, Color32 color, Vector2 uv0) { positions.Add(position); uvs.Add(uv0); }
        public void AddTriangle(int idx0, int idx1, int idx2) { indices.Add(idx0); indices.Add(idx1); indices.Add(idx2); }
        public void FillMesh(Mesh mesh)
        {
            mesh.Clear();
            mesh.vertices = positions.ToArray();
            mesh.uv = uvs.ToArray();
            mesh.triangles = indices.ToArray();
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        public string text { get; set; } = "";
        public float fontSize { get; set; } = 36;
    }

    public class TextMeshProUGUI : TMP_Text { }
}
