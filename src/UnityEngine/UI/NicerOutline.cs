/*
 * Draws an outline from eight offset copies of a UI graphic's mesh. ModifyVertices scales the
 * effect distance for best-fit text and calls ApplyShadow once per offset. Each pass turns the
 * current original vertices into a shadow and re-appends them, so the originals end up last and
 * draw over the outline.
 */
using System.Collections.Generic;

namespace UnityEngine.UI
{
	/// <summary>
	/// Effect to add a shadow to a graphic.
	/// </summary>
	/// <remarks>
	/// Extended version of the shadow component
	/// </remarks>
	[AddComponentMenu("UI/Effects/Nicer Outline")]
	public class NicerOutline : BaseMeshEffect
	{
		[SerializeField]
		private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

		[SerializeField]
		private Vector2 m_EffectDistance = new Vector2(1f, -1f);

		[SerializeField]
		private bool m_UseGraphicAlpha = true;

		/// <summary>
		/// Color for the effect
		/// </summary>
		public Color effectColor
		{
            get { return m_EffectColor; }
            set
            {
                m_EffectColor = value;
                if (graphic != null){
					graphic.SetVerticesDirty();
				}
		    }
		}

		/// <summary>
		/// How far is the shadow from the graphic.
		/// </summary>
		public Vector2 effectDistance 
		{
			get { return m_EffectDistance; }
		    set
		    {
		        // Each component is clamped to the range -600 to 600, and an unchanged value
		        // returns early without dirtying the graphic.
		        if (value.x > 600)
		            value.x = 600;
		        if (value.x < -600)
		            value.x = -600;

		        if (value.y > 600)
		            value.y = 600;
		        if (value.y < -600)
		            value.y = -600;

		        if (m_EffectDistance == value)
		            return;

		        m_EffectDistance = value;

		        if (graphic != null)
		            graphic.SetVerticesDirty();
		    }
		}

		/// <summary>
		/// Should the shadow inherit the alpha from the graphic?
		/// </summary>
		public bool useGraphicAlpha
		{
            get { return m_UseGraphicAlpha; }
		    set
		    {
		        m_UseGraphicAlpha = value;
		        if (graphic != null)
		            graphic.SetVerticesDirty();
		    }
		}

		protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
		{
			var count = verts.Count;
			// Reserves room for the appended copies so the list needn't grow during the loop.
			if (verts.Capacity < count * 2)
			    verts.Capacity = count * 2;

			for (int i = start; i < end; ++i)
			{
				UIVertex vt = verts[i];
				// The untouched vertex goes to the end, and slot i is then overwritten with the
				// shifted, recoloured shadow.
				verts.Add(vt);

				Vector3 v = vt.position;
				v.x += x;
				v.y += y;
				vt.position = v;
				var newColor = color;
				if (m_UseGraphicAlpha)
				    newColor.a = (byte)((newColor.a * verts[i].color.a) / 255);
				vt.color = newColor;
				verts[i] = vt;
			}
		}
		public override void ModifyMesh(VertexHelper vertexHelper)
		{
			if (!IsActive())
				return;

			var verts = new List<UIVertex>();
			vertexHelper.GetUIVertexStream(verts);

			ModifyVertices(verts);

			vertexHelper.Clear();
			vertexHelper.AddUIVertexTriangleStream(verts);
		}

		public void ModifyVertices(List<UIVertex> verts)
		{
			if (!IsActive())
				return;

			var text = GetComponent<Text>();

			var scaleFactor = 1f;
			if (text && text.resizeTextForBestFit)
			{
				// Shrinks the offset for best-fit text: a used size of 20 and a max of 41 give
				// 20/40 = 0.5, so a distance of (1,-1) becomes (0.5,-0.5).
				scaleFactor = (float)text.cachedTextGenerator.fontSizeUsedForBestFit / (float)(text.resizeTextMaxSize - 1);
			}

		    var x = effectDistance.x * scaleFactor;
		    var y = effectDistance.y * scaleFactor;

			var start = 0;
			var end = verts.Count;
			// From n vertices the passes leave 2n, 3n and so on up to 9n. Each start is the prior
			// count, which is where the re-appended originals now sit.
			ApplyShadow(verts, effectColor, start, verts.Count, x, y);

			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, x, -y);

			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, -x, y);

			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, -x, -y);

			start = end;
			end = verts.Count;
			// The last four passes add straight horizontal and vertical offsets after the four
			// diagonals.
			ApplyShadow(verts, effectColor, start, verts.Count, x, 0);

			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, -x, 0);

			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, 0, y);

			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, 0, -y);
		}
	}
}
