// Stand-in for Unity UI graphics: Graphic, Image, Text, mesh effects and the VertexHelper a rebuild fills.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public enum CanvasUpdate { Prelayout, Layout, PostLayout, PreRender, LatePreRender, MaxUpdateValue }

    public struct UIVertex {
        public Vector3 position;
        public Color32 color;
        public Vector2 uv0;
        public static UIVertex simpleVert = new UIVertex { color = new Color32(255, 255, 255, 255) };
    }

    public class VertexHelper {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();
        readonly List<int> m_Indices = new List<int>();

        public int currentVertCount { get { return m_Verts.Count; } }
        public void Clear() { m_Verts.Clear(); m_Indices.Clear(); }
        public void AddVert(UIVertex v) { m_Verts.Add(v); }
        public void AddVert(Vector3 position, Color32 color, Vector2 uv0) {
            AddVert(new UIVertex { position = position, color = color, uv0 = uv0 });
        }
        public void AddTriangle(int idx0, int idx1, int idx2) {
            m_Indices.Add(idx0); m_Indices.Add(idx1); m_Indices.Add(idx2);
        }

        // Three vertices a triangle, in index order.
        public void GetUIVertexStream(List<UIVertex> stream) {
            stream.Clear();
            foreach (int i in m_Indices) stream.Add(m_Verts[i]);
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts) {
            int start = m_Verts.Count;
            for (int i = 0; i < verts.Count; i++) { m_Verts.Add(verts[i]); m_Indices.Add(start + i); }
        }
    }

    public abstract class Graphic : UIBehaviour {
        [SerializeField] Color m_Color = Color.white;
        bool m_VertsDirty;
        // The triangle stream of the last rebuild (three vertices a triangle).
        public List<UIVertex> vertices = new List<UIVertex>();

        public virtual Color color {
            get { return m_Color; }
            set { if (m_Color.Equals(value)) return; m_Color = value; SetVerticesDirty(); }
        }

        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }

        public virtual void SetVerticesDirty() { m_VertsDirty = true; }
        /// <summary>
        /// Does nothing here; in Unity it marks the material for the canvas to rebuild.
        /// </summary>
        public virtual void SetMaterialDirty() { }

        protected override void OnEnable() { SetVerticesDirty(); SetMaterialDirty(); }

        // Only a graphic whose vertices are dirty is rebuilt, as the canvas does.
        public virtual void Rebuild(CanvasUpdate update) {
            if (!m_VertsDirty) return;
            m_VertsDirty = false;
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            foreach (var effect in GetComponents<BaseMeshEffect>())
                if (effect.enabled) effect.ModifyMesh(vh);
            vh.GetUIVertexStream(vertices);
        }

        protected Rect GetRect() {
            var rt = rectTransform;
            // Without a RectTransform this gives a fixed rect from -50 to 50 on both axes, whereas
            // Unity's Graphic requires a RectTransform on its object.
            return rt != null ? rt.rect : new Rect(-50f, -50f, 100f, 100f);
        }

        // One quad over the rect in the graphic's colour.
        protected virtual void OnPopulateMesh(VertexHelper vh) {
            Rect r = GetRect();
            Color32 c = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.x, r.y), c, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.x, r.y + r.height), c, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.x + r.width, r.y + r.height), c, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.x + r.width, r.y), c, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic {
        /// <summary>
        /// The sprite plays no part in the mesh here, unlike Unity's Image, which draws it.
        /// </summary>
        public Sprite sprite;
    }

    public class TextGenerator {
        public int fontSizeUsedForBestFit { get; internal set; }
    }

    public class Text : MaskableGraphic {
        [SerializeField] string m_Text = "";
        public Font font;
        public int fontSize = 14;
        public bool resizeTextForBestFit;
        public int resizeTextMaxSize = 40;
        TextGenerator m_Generator;

        public TextGenerator cachedTextGenerator {
            get { return m_Generator ?? (m_Generator = new TextGenerator()); }
        }

        public virtual string text {
            get { return m_Text; }
            set { value = value ?? ""; if (m_Text == value) return; m_Text = value; SetVerticesDirty(); }
        }

        // No glyph metrics here: a glyph is taken as half as wide as the size, on one line, and best fit
        // picks the largest size up to resizeTextMaxSize that fits the rect. The text draws as one quad.
        protected override void OnPopulateMesh(VertexHelper vh) {
            Rect r = GetRect();
            int size = fontSize;
            if (resizeTextForBestFit) {
                size = System.Math.Min(resizeTextMaxSize, (int)r.height);
                if (m_Text.Length > 0) size = System.Math.Min(size, (int)(2f * r.width / m_Text.Length));
                size = System.Math.Max(size, 1);
            }
            cachedTextGenerator.fontSizeUsedForBestFit = size;
            if (m_Text.Length == 0) vh.Clear();
            else base.OnPopulateMesh(vh);
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour {
        public Graphic graphic { get { return GetComponent<Graphic>(); } }

        protected override void OnEnable() { if (graphic != null) graphic.SetVerticesDirty(); }
        protected override void OnDisable() { if (graphic != null) graphic.SetVerticesDirty(); }

        public abstract void ModifyMesh(VertexHelper vh);
    }
}
