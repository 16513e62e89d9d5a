/*
 * UI mesh effect that tints each vertex by its height, blending from bottomColor at the lowest
 * vertex to topColor at the highest.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace UnityEngine.UI
{
	[AddComponentMenu("UI/Effects/Gradient")]
	public class Gradient : BaseMeshEffect
	{
		[SerializeField] private Color topColor = Color.white;
		[SerializeField] private Color bottomColor = Color.black;

		public override void ModifyMesh(VertexHelper vertexHelper)
		{
			if(!IsActive())
				return;

			List<UIVertex> vertices = new List<UIVertex>();
			vertexHelper.GetUIVertexStream(vertices);

			ModifyVertices(vertices);

			vertexHelper.Clear();
			vertexHelper.AddUIVertexTriangleStream(vertices);
		}

		public void ModifyVertices(List<UIVertex> vertexList)
		{
			if (!IsActive())
				return;

			var count = vertexList.Count;
			if (count == 0)
				return;
			var bottomY = vertexList[0].position.y;
			var topY = vertexList[0].position.y;

			// Finds the vertical extent in one pass; a new top can't also be a new bottom, so
			// else-if suffices.
			for(var i = 1; i < count; i++)
			{
				var y = vertexList[i].position.y;
				if (y > topY)
					topY = y;
				else if(y < bottomY)
					bottomY = y;
			}

			var uiElementHeight = topY - bottomY;

			for (var i = 0; i < count; i++)
			{
				var uiVertex = vertexList[i];
				// Multiplies rather than replaces: with bottomY 0 and topY 100, a vertex at y 25
				// is tinted by the colour 25% of the way from bottom to top.
				uiVertex.color = uiVertex.color * Color.Lerp(bottomColor, topColor, (uiVertex.position.y - bottomY) / uiElementHeight);
				vertexList[i] = uiVertex;
			}
		}
	}
}
