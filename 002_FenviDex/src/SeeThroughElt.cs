/*
 * Per-mesh helper attached by SeeThrough. It reports camera visibility changes to its owner. When
 * told the owner's box holds a tracked unit, it swaps its materials to alpha shaders and activates
 * a shadow-casting copy of its mesh. Awake records the original shaders so the swap can be undone
 * by index.
 */
using UnityEngine;

public class SeeThroughElt : MonoBehaviour
{
	[HideInInspector]
	public SeeThrough
					owner;
	
	private bool	inner;
	private GameObject
					objDepth;
	private Shader 	shdAlpha;
	private Shader	shdAlphaTrans;
	
	private Shader[]
					shdOrigin;
	
	private bool	visible;
		

	public void SetInner( bool _inner )
	{
		if( inner == _inner )
		{
			return;
		}
		
		inner = _inner;
		_changed_inner();
	}
	
	void Awake()
	{
		if (this.GetComponent<Renderer>().sharedMaterials.Length > 0)
		{
			shdOrigin = new Shader[this.GetComponent<Renderer>().sharedMaterials.Length];
		
			for (int ii = 0; ii < this.GetComponent<Renderer>().sharedMaterials.Length; ++ii)
			{
				shdOrigin[ii] = this.GetComponent<Renderer>().sharedMaterials[ii].shader;
			}
		}

		
		shdAlpha = Bundle.single.LoadShader("JCR-NormalAlpha", "JCR/NormalAlpha");
		shdAlphaTrans = Bundle.single.LoadShader("JCR-NormalAlphaTrans", "JCR/NormalAlphaTrans");
		
		// The child reuses the same mesh with a shadow-only shader and stays inactive until inner
		// turns on.
		objDepth = Any.NewGameObject( "Depth", transform );
		Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
		MeshRenderer rnDepth = objDepth.AddComponent<MeshRenderer>();
		rnDepth.castShadows = true;
		rnDepth.receiveShadows = false;
		rnDepth.material.CopyPropertiesFromMaterial( GetComponent<Renderer>().sharedMaterial  );
		rnDepth.material.shader = Bundle.single.LoadShader("JCR-OnlyShadow", "JCR/OnlyShadow");
		
		MeshFilter mfDepth = objDepth.AddComponent<MeshFilter>();
		mfDepth.sharedMesh = mesh;
		
		objDepth.SetActive( false );
	}

	void OnBecameInvisible()
	{
		// The visible flag keeps owner calls paired, so one element can't change the owner's count
		// twice in a row.
		if( visible == false )
		{
			return;
		}
		
		visible = false;
	
		owner.RemoveVisible();
	}

	void OnBecameVisible()
	{
		if( visible == true )
		{
			return;
		}
		
		visible = true;
		
		owner.AddVisible();
	}

	//
	// Private Function
	//

	void _changed_inner()
	{
		objDepth.SetActive( inner );
		
		if( inner )
		{
			foreach( Material mat in GetComponent<Renderer>().materials )
			{
				// Queues below 2450, Unity's AlphaTest queue, get the plain alpha shader;
				// alpha-tested and transparent materials get the other one.
				if( mat.renderQueue < 2450 )
				{
					mat.shader = shdAlpha;
				}
				else
				{
					mat.shader = shdAlphaTrans;
				}
			}
		}
		else
		{
			// Reading materials makes per-renderer copies, so sharedMaterials now returns those
			// copies, and the saved shaders are written back onto them by index.
			for(int ii=0; ii < GetComponent<Renderer>().materials.Length; ++ii )
			{
				GetComponent<Renderer>().sharedMaterials[ii].shader = shdOrigin[ii];
			}
		}
	}
}
