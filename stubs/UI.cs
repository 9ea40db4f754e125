// Stand-in for Unity's UI system (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events):
// the members the game's scripts and the example host call. A Text builds its mesh, one quad a
// character, when it is read, and hands it to its mesh effects.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) { listeners.Add(call); }
        public void Invoke() { foreach (Action call in listeners) call(); }
    }

    public class UnityEvent<T>
    {
        readonly List<Action<T>> listeners = new List<Action<T>>();
        public void AddListener(Action<T> call) { listeners.Add(call); }
        public void Invoke(T arg) { foreach (Action<T> call in listeners) call(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public interface IDeselectHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public const float charWidth = 10, lineHeight = 20;
        public string text = "";

        /// <summary>The mesh as the renderer gets it: four vertices a character, after the mesh effects.</summary>
        public List<UIVertex> mesh
        {
            get
            {
                var vh = new VertexHelper();
                int column = 0, line = 0;
                foreach (char c in text)
                {
                    // Every character gets the same 10 by 20 quad in this stub, wherever it sits
                    // in the line; Unity's Text sizes and places glyphs from its font, font size
                    // and alignment.
                    float x = column * charWidth, y = -line * lineHeight;
                    vh.verts.Add(new UIVertex { position = new Vector3(x, y, 0) });
                    vh.verts.Add(new UIVertex { position = new Vector3(x, y + lineHeight, 0) });
                    vh.verts.Add(new UIVertex { position = new Vector3(x + charWidth, y + lineHeight, 0) });
                    vh.verts.Add(new UIVertex { position = new Vector3(x + charWidth, y, 0) });
                    column++;
                    if (c == '\n') { column = 0; line++; }
                }
                foreach (BaseMeshEffect effect in gameObject.GetComponents<BaseMeshEffect>()) effect.ModifyMesh(vh);
                return vh.verts;
            }
        }
    }

    public class Image : Graphic
    {
        float fill = 1;
        public Sprite sprite;
        public float fillAmount
        {
            get { return fill; }
            set { fill = Math.Clamp(value, 0, 1); }
        }
    }

    public class Button : UIBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class InputField : UIBehaviour
    {
        public string text = "";
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
    }

    public struct UIVertex
    {
        public Vector3 position;
    }

    /// <summary>Quads of four vertices; the stream form repeats two of them to make two triangles.</summary>
    public class VertexHelper
    {
        internal readonly List<UIVertex> verts = new List<UIVertex>();
        public int currentVertCount { get { return verts.Count; } }
        public int currentIndexCount { get { return verts.Count / 4 * 6; } }
        public void SetUIVertex(UIVertex vertex, int i) { verts[i] = vertex; }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            for (int q = 0; q < verts.Count; q += 4)
                foreach (int i in new[] { 0, 1, 2, 2, 3, 0 }) stream.Add(verts[q + i]);
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
}
