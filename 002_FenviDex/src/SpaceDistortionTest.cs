/*
 * Renders the child Distortion camera into a texture reduced by precision, with this camera's clip
 * planes and field of view, then passes every frame of this camera through a copy of screenMat
 * that samples that texture as _DistortionTex.
 */
using UnityEngine;

public class SpaceDistortionTest : MonoBehaviour
{
	public int precision = 2;
	public Material screenMat;

	private RenderTexture heatTex;
	//自定义材质 扭曲效果
	private Material mat;
	private GameObject objDistortion;

	void Awake()
	{
		objDistortion = transform.FindChild("Distortion").gameObject;
		Screen.SetResolution(1280, 720, true);
	}

	void OnRenderImage(RenderTexture src, RenderTexture dst)
	{
		src.filterMode = FilterMode.Point ;
		Graphics.Blit(src, dst, mat);
	}

	void Start()
	{
		// Dividing by precision shrinks the texture; with precision 2 on a 1280x720 screen it is
		// 640x360.
		heatTex = new RenderTexture(Screen.width / precision, Screen.height / precision, 16, RenderTextureFormat.Default);
		heatTex.Create();
        heatTex.filterMode = FilterMode.Bilinear;
		heatTex.name = "Space";
		Camera cameraDisotion = objDistortion.GetComponent<Camera>();
		cameraDisotion.targetTexture = heatTex;
		cameraDisotion.nearClipPlane = GetComponent<Camera>().nearClipPlane;
		cameraDisotion.farClipPlane = GetComponent<Camera>().farClipPlane;
		cameraDisotion.fieldOfView = GetComponent<Camera>().fieldOfView;
		
		mat = new Material(screenMat.shader);
		mat.CopyPropertiesFromMaterial(screenMat);
		mat.SetTexture("_DistortionTex", heatTex);
		objDistortion.SetActive(true);
	}
}
