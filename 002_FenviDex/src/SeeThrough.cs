/*
 * Tests whether the hero or an enemy in the zone sits inside a box anchored at this object, as
 * seen from the main camera, and tells the box's meshes to change their look. Awake attaches a
 * SeeThroughElt to each descendant that has both a Renderer and a MeshFilter. Those elements
 * report camera visibility back through AddVisible and RemoveVisible, which keep this component
 * enabled only while at least one of them is visible, so the per-frame projection in Update runs
 * only then. Start fixes the box corners in world space once. Each frame, Update projects those
 * corners to the viewport, and _SetInner passes only changes of the result on to the elements.
 */
using UnityEngine;
using System.Collections.Generic;

public class SeeThrough : MonoBehaviour
{
	public bool			 check_bottom;
	
	/// <summary>
	/// Box extents in local units. Vector2.one widens to (1,1,0), so depth is zero unless set, and
	/// then the side face used with use_z collapses to a line.
	/// </summary>
	public Vector3		 size = Vector2.one;
	public bool			 use_z = true;
	
	static public bool	 show_guide = false;
	
	private Vector3		 center;
	/// <summary>
	/// Number of child elements currently reported visible; the component is enabled only while
	/// this is above zero.
	/// </summary>
	private int			 cnt_visible = 0;
	private Vector3		 down;
	
	/// <summary>
	/// dir[i] is the viewport edge from edge[i] to edge[i+1]: the corners go origin, (0,y,0),
	/// (x,y,0), (x,0,0), and dir[3] leads back to the origin.
	/// </summary>
	private Vector2	[]	 dir	    = new Vector2[4];
	private Vector2 []	 dir_front	= new Vector2[3];
	
	private Vector2	[]	 edge		= new Vector2[4];
	private Vector2	[]	 edge_front = new Vector2[3];
	private Vector3		 front;
	private Vector3		 front_down;
	
	private bool		 inner = false;

	private List<SeeThroughElt>
						 listElement = new List<SeeThroughElt>();

	
	private List<Transform>
						 listRenderer = new List<Transform>();
	private Vector3		 right;
	private Vector3		 right_down;


	/// <summary>
	/// The first visible element switches Update on; later ones only raise the count.
	/// </summary>
	public void AddVisible()
	{
		if( cnt_visible == 0 )
		{
			enabled = true;
		}

		++cnt_visible;
	}
	
	/// <summary>
	/// When the last visible element leaves, inner is cleared before disabling, so no element stays
	/// see-through while Update is off.
	/// </summary>
	public void RemoveVisible( )
	{
		if( cnt_visible == 1 )
		{
			_SetInner( false );
			enabled = false;
		}
		
		--cnt_visible;
	}
	
	/// <summary>
	/// Draws the box outline in local space while the static show_guide is on. Five points close
	/// the front face, and with use_z three more trace the side face at x=0. When show_guide is
	/// off, it removes any LineRenderer. A new Material is created on each call.
	/// </summary>
	public void ShowGuideLine()
	{
		if( show_guide )
		{
			LineRenderer line = GetComponent<LineRenderer>();
			if( !line )
			{
				line = gameObject.AddComponent<LineRenderer>();	
			}
			
			line.SetVertexCount( use_z ? 8 : 5 );
			line.SetWidth(0.025f,0.025f);
			line.useWorldSpace = false;
			
			Material mat = new Material( Shader.Find("Field/SimpleColoring") );
			
			line.sharedMaterial = mat;
			line.sharedMaterial.color = Color.green;
			line.SetPosition( 0, Vector3.zero );
			line.SetPosition( 1, new Vector3(0,size.y,0) );
			line.SetPosition( 2, new Vector3( size.x, size.y, 0) );
			line.SetPosition( 3, new Vector3( size.x, 0, 0 ) );
			line.SetPosition( 4, Vector3.zero );
			
			if( use_z )
			{
				line.SetPosition( 5, new Vector3( 0, 0, size.z ) );
				line.SetPosition( 6, new Vector3( 0, size.y, size.z ) );
				line.SetPosition( 7, new Vector3( 0, size.y, 0 ) );
				Vector3 r = transform.TransformDirection( Vector3.right * size.x  );
				Vector3 f = transform.TransformDirection( Vector3.forward * size.z );
				
				// The outline turns red when the world x components of the box's right and forward
				// edges have the same sign.
				if( r.x * f.x > 0f )
				{
					line.sharedMaterial.color = Color.red;
				}
			}
		}
		else
		{
			LineRenderer line = GetComponent<LineRenderer>();
			if( line )
			{
				GameObject.DestroyImmediate(line);	
			}
		}
	}
	
	//
	// Local Function
	//
	
	
	private void _collect_renderer( Transform parent )
	{
		// Recurses through this object and every descendant, keeping those with both a Renderer
		// and a MeshFilter.
		if( parent.GetComponent<Renderer>() && parent.GetComponent<MeshFilter>() )
		{
			listRenderer.Add( parent );
		}
		
		foreach( Transform child in parent )
		{
			_collect_renderer( child );		
		}
	}
	

	

	/// <summary>
	/// Point-in-convex-quad test in viewport space. Each cross product's z tells which side of an
	/// edge the point lies on, and all four sharing one sign means inside, whichever way the quad
	/// is wound. For a square traced clockwise, a central point gives all negatives; a point past
	/// the right edge flips that edge's sign and fails.
	/// </summary>
	private bool _IsInner( Vector3 pos )
	{
		var targetV = (Vector2)Camera.main.WorldToViewportPoint( pos );

		float a = Vector3.Cross( dir[0], targetV - edge[0]).z;
		float b = Vector3.Cross( dir[1], targetV - edge[1]).z;
		float c = Vector3.Cross( dir[2], targetV - edge[2]).z;
		// Without check_bottom, d repeats c, so the bottom edge is never tested and the face is
		// open below.
		float d = check_bottom ? Vector3.Cross( dir[3], targetV - edge[3]).z : c;

		if( (a > 0 && b > 0 && c > 0 && d > 0) ||
		    (a < 0 && b < 0 && c < 0 && d < 0) )
		{
			return true;
		}
		
		// The second quad is the side face: origin, top, front-top, front-bottom. It shares edge a
		// with the front face.
		if( use_z )
		{
			float e = Vector3.Cross( dir_front[0], targetV - edge[1]).z;
			float f = Vector3.Cross( dir_front[1], targetV - edge_front[0]).z;
			float g = check_bottom ? Vector3.Cross( dir_front[2], targetV - edge_front[1]).z : f;

			if( (a > 0 && e > 0 && f > 0 && g > 0) ||
			    (a < 0 && e < 0 && f < 0 && g < 0) )
			{
				return true;
			}
		}
		
		return false;
	}
	
	private void _SetInner( bool _inner )
	{
		if( inner == _inner )
		{
			return;
		}
		
		inner = _inner;
		
		foreach( SeeThroughElt elt in listElement )
		{
			elt.SetInner( inner );
		}
	}


	/// <summary>
	/// Starts disabled until an element reports visibility; the elements are created here so they
	/// exist before any visibility callback.
	/// </summary>
	void Awake() 
	{
		enabled = false;
		
		_collect_renderer( transform );
		
		foreach( Transform trans in listRenderer )
		{
			SeeThroughElt elt = trans.gameObject.AddComponent< SeeThroughElt >();
			elt.owner = this;
			listElement.Add(elt);
		}
	}

	/// <summary>
	/// Corners are computed once from the current transform, so later moves or size changes don't
	/// shift the test area.
	/// </summary>
	void Start() 
	{
		down = transform.position;
		
		center = transform.TransformPoint( new Vector3(0,size.y,0) );
		right  = transform.TransformPoint( new Vector3(size.x,size.y,0) );
		
		front = transform.TransformPoint( new Vector3(0,size.y,size.z) );
		right_down = transform.TransformPoint( new Vector3(size.x,0,0) );
		front_down = transform.TransformPoint( new Vector3(0,0,size.z) );
	}
	

	void Update() 
	{	
		if( Camera.main == null )
		{
			return;
		}
		
		edge[0] = (Vector2)Camera.main.WorldToViewportPoint( down );
		edge[1] = (Vector2)Camera.main.WorldToViewportPoint( center );
		edge[2] = (Vector2)Camera.main.WorldToViewportPoint( right );
		edge[3] = (Vector2)Camera.main.WorldToViewportPoint( right_down );
		
		for(int ii=0;ii<3;++ii)
		{
			dir[ii] = edge[ii+1] - edge[ii];
		}
			
		// dir[3] is read by _IsInner only when check_bottom is on.
		if( check_bottom == true )
		{
			dir[3] = edge[0] - edge[3];
		}
		
		if( use_z )
		{
			edge_front[0] = (Vector2)Camera.main.WorldToViewportPoint( front );
			edge_front[1] = (Vector2)Camera.main.WorldToViewportPoint( front_down );
			
			dir_front[0] = edge_front[0] - edge[1];
			dir_front[1] = edge_front[1] - edge_front[0];
			dir_front[2] = edge[0] - edge_front[1];
		}
		
		bool bIn = false;
		// The hero is tested first. Enemies are checked only if the hero is absent or outside, and
		// the loop stops at the first one inside.
		if( World.mainHero && _IsInner( World.mainHero.transform.localPosition ) )
		{
			bIn = true;
		}
		else if( World.single )
		{
			foreach( UnitBattle unit in World.single.listEnemyZone )
			{
				if( _IsInner( unit.transform.localPosition ) )
				{
					bIn = true;
					break;
				}
			}
		}
		_SetInner( bIn );
	}
}
