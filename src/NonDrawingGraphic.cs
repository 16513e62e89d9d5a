/*
 * Graphic that renders nothing: its mesh is emptied and dirty notifications are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class NonDrawingGraphic : Graphic{

	public override void SetMaterialDirty()
	{
	}

	public override void SetVerticesDirty()
	{
	}

	protected override void OnPopulateMesh(VertexHelper vh)
	{
		vh.Clear();
	}
}
