/*
 * Draws an eight-spoke radar chart as a triangle fan. There is a centre vertex, plus one vertex
 * every 45 degrees, and each outer vertex is pushed out along its spoke by one progress value.
 * UpdateGraphic stores the values and the spoke lengths and marks the graphic dirty, and the
 * rebuild then calls OnPopulateMesh to lay out the mesh.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageGraphic : Image 
{
	private float a;
	
	private float b;
	
	private float c;
	
	private float d;
	
	private float[] pross = new float[8];
	
	private float baseRatio = 0.25f;

    /// <summary>
    /// The array is stored by reference, so later changes made by the caller show up on the next
    /// rebuild. Each spoke starts at a quarter of its length. On straight spokes that is a=50 out
    /// of 200. On diagonal spokes it is c=35.75 out of 143 per component, which reaches about 202
    /// units at full, close to the straight spokes.
    /// </summary>
    public void UpdateGraphic(float[] pross)
    {
        this.pross = pross;
        a = 200 * baseRatio;
        b = 200 - a;
        c = 143 * baseRatio;
        d = 143 - c;
        SetAllDirty();
    }
	
	/// <summary>
	/// Each value is capped at 1, so a straight spoke reaches 50 units from the centre at 0, 125 at
	/// 0.5, and 200 at 1 or more. Until UpdateGraphic has run, a to d are 0 and every vertex sits
	/// at the origin.
	/// </summary>
	protected override void OnPopulateMesh(VertexHelper vh)
	{
		vh.Clear ();
		vh.AddVert(new Vector3 (0f, 0f, 0f), new Color (1f, 0.91f, 0.118f), new Vector2 (0f, 0f));
		vh.AddVert(new Vector3 (a, 0f, 0f) + new Vector3 (b, 0f, 0f) * (pross [0] > 1 ? 1 : pross [0]), new Color (1f, 0.59f, 0f), new Vector2 (1f, 0f));
		vh.AddVert(new Vector3 (c, c, 0f) + new Vector3 (d, d, 0f) * (pross [1] > 1 ? 1 : pross [1]), new Color (1f, 0.59f, 0f), new Vector2 (1f, 1f));
		vh.AddVert(new Vector3 (0f, a, 0f) + new Vector3 (0f, b, 0f) * (pross [2] > 1 ? 1 : pross [2]), new Color (1f, 0.59f, 0f), new Vector2 (0f, 1f));
		vh.AddVert(new Vector3 (-c, c, 0f) + new Vector3 (-d, d, 0f) * (pross [3] > 1 ? 1 : pross [3]), new Color (1f, 0.59f, 0f), new Vector2 (1f, 1f));
		vh.AddVert(new Vector3 (-a, 0f, 0f) + new Vector3 (-b, 0f, 0f) * (pross [4] > 1 ? 1 : pross [4]), new Color (1f, 0.59f, 0f), new Vector2 (1f, 0f));
		vh.AddVert(new Vector3 (-c, -c, 0f) + new Vector3 (-d, -d, 0f) * (pross [5] > 1 ? 1 : pross [5]), new Color (1f, 0.59f, 0f), new Vector2 (1f, 1f));
		vh.AddVert(new Vector3 (0f, -a, 0f) + new Vector3 (0f, -b, 0f) * (pross [6] > 1 ? 1 : pross [6]), new Color (1f, 0.59f, 0f), new Vector2 (0f, 1f));
		vh.AddVert(new Vector3 (c, -c, 0f) + new Vector3 (d, -d, 0f) * (pross [7] > 1 ? 1 : pross [7]), new Color (1f, 0.59f, 0f), new Vector2 (1f, 1f));
		
		// Vertex 1, which is pross[0], lies on +x, and the rest go counter-clockwise through
		// pross[7]. The last triangle (0, 8, 1) closes the ring.
		vh.AddTriangle (0, 1, 2);
		vh.AddTriangle (0, 2, 3);
		vh.AddTriangle (0, 3, 4);
		vh.AddTriangle (0, 4, 5);
		vh.AddTriangle (0, 5, 6);
		vh.AddTriangle (0, 6, 7);
		vh.AddTriangle (0, 7, 8);
		vh.AddTriangle (0, 8, 1);
	}
}
