/*
 * Fades a clone out over timeLength seconds after swapping its material shaders through
 * Info.DicReplacerClone, then destroys it.
 */
using UnityEngine;

public class UnitCloned : MonoBehaviour
{
	public Color col = Color.white;
	public float timeLength = 1.0f;

	protected void _change_shader()
	{
		Renderer renderer = GetComponent<Renderer>();
		foreach (Material mat in renderer.materials) {
			Shader shader;
			if (Info.DicReplacerClone.TryGetValue (mat.shader.name, out shader))
				mat.shader = shader;
		}
	}

	float timeLengthInv = 0.0f;
	float timeToStart = 0.0f;

	void Start()
	{
		_change_shader();
		timeToStart = Time.timeSinceLevelLoad;
		timeLengthInv = 1.0f / timeLength;
	}
	
	void Update()
	{
		// The destroy comes one frame after alpha reaches zero, so the fully transparent color is
		// applied once first.
		if (col.a == 0.0f)
			Destroy(gameObject);
		
		float time = Time.timeSinceLevelLoad-timeToStart;
		// Alpha falls linearly; with timeLength 2, one second in gives 1 - 1*0.5 = 0.5, and Max
		// holds it at zero afterwards.
		col.a = Mathf.Max (0.0f, 1.0f - time * timeLengthInv);

		Renderer renderer = GetComponent<Renderer>();
		foreach (Material mat in renderer.materials)
			mat.color = col;
	}
}
