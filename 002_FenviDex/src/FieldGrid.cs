/*
 * Holds a height-field terrain as a grid of sizeX by sizeY vertices stored in parallel arrays
 * indexed y * sizeX + x, with a closed loop of road points laid over it. Init builds the flat
 * grid, its mesh, a billboard marker per vertex and a default road; the brush methods then edit
 * heights or colour weights in those arrays and push them back into meshPlane, keeping the markers
 * in step. Awake precomputes, for each vertex, the nearest road segment, which CheckAtRoad and
 * CrossAtRoad hand to FieldUtil together with the zone table. Build bakes the edited grid into
 * tiled meshes with blended texture materials and strips editor-only objects. Move, Resize and the
 * road edits rebuild the mesh, markers or road line afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class FieldGrid : MonoBehaviour
{
	/// <summary>
	/// PART_IV is vertices per world unit and PART_V the spacing between vertices (0.5 with the
	/// values here); PART_V is computed once at type initialisation, so assigning PART_IV later
	/// does not change it.
	/// </summary>
	public static float 	PART_IV 	= 2;
	public static float 	PART_V 		= 1 / PART_IV;
	public static float		PART_TV		= 0.2f;
	/// <summary>
	/// Eight (dx, dy) neighbour offsets read in pairs, covering every cell around a vertex; flatten
	/// and normal recalculation walk it and drop offsets that leave the grid.
	/// </summary>
	private static int[]	preset		= new int[16] { 
		-1,  0, -1, +1, 
		 0, +1, +1, +1, 
		+1,  0, +1, -1, 
		 0, -1, -1, -1, };

	/// <summary>
	/// Catmull-Rom parameter step for minimap sampling, giving about 50 points per road segment.
	/// </summary>
	internal const float	MINI_MAP_RATE		= 0.02f;
	/// <summary>
	/// Dot-product threshold for minimap simplification; directions closer than about 2.6 degrees
	/// count as one straight run.
	/// </summary>
	internal const float	MINI_MAP_SMOOTH_VAL	= 0.999f;

	[HideInInspector]
	public Mesh			meshPlane;

	/// <summary>
	/// triangles, vertices, uvs, normals and colors are parallel per-vertex arrays (triangles holds
	/// six indices per grid quad) and must stay sized sizeX * sizeY; meshPlane gets copies of them
	/// whenever an edit finishes.
	/// </summary>
	[HideInInspector]
	public int[]		triangles;
	[HideInInspector]
	public Vector3[]	vertices;
	[HideInInspector]
	public Vector2[]	uvs;
	[HideInInspector]
	public Vector3[]	normals;
	[HideInInspector]
	public Color[]		colors;

	/// <summary>
	/// One marker per vertex, in the same order as vertices, recreated by _make_point.
	/// </summary>
	[HideInInspector]
	public Transform[]	trPts;

	/// <summary>
	/// Marker indices ShowValidePoint painted green, so the next call can reset only those.
	/// </summary>
	private List<int>	trPtNear	= new List<int>();

	//---------------
	[HideInInspector]
	public int			sizeX		= 128;
	/// <summary>
	/// sizeX and sizeY count vertices, not quads, so the world extent is (size - 1) * PART_V.
	/// </summary>
	[HideInInspector]
	public int			sizeY		= 128;
	public bool			for_raid	= false;

	[HideInInspector]
	public bool			showTex;
	/// <summary>
	/// texA, texB and texC are the three blend textures, and tex_scale holds one tiling factor for
	/// each, in that order.
	/// </summary>
	[HideInInspector]
	public Texture		texA;
	[HideInInspector]
	public Texture		texB;
	[HideInInspector]
	public Texture		texC;
	[HideInInspector]
	public Texture		tex_point;
	[HideInInspector]
	public float[]		tex_scale;

	//-----------
	[HideInInspector]
	public Vector2		last_l		= Vector2.zero;
	/// <summary>
	/// Endpoints of the last road segment sampled by GetZonePoint.
	/// </summary>
	[HideInInspector]
	public Vector2		last_r		= Vector2.zero;

	//-----------
	[HideInInspector]
	public Vector2[]	roads; // the boundary between to entrance and to exit.

	/// <summary>
	/// Filled in Awake by _make_road_reference, one entry per grid vertex.
	/// </summary>
	[HideInInspector]
	public int[]		read_ref; // which road include this vertex.
	/// <summary>
	/// Simplified road outline built by AwakeMinimap, already multiplied by MINIMAP_SCALE.
	/// </summary>
	[HideInInspector]
	public List<Vector2>
						minimapline;
	[HideInInspector]
	public FieldRoad	fr;

	//-- nStriker config
	public float			custom_max_z		= -1;
	public Vector3[]		FirstMeetBossLine	= null;
	public int				RoundDownCondition	= 2;
	public int				RoundUpCondition	= 5;

	public string			BlitzEffectName		= "hit_ground";

	public int				ActiveAIView		= 16;

	public bool				SpawnRound			= false;

	/// <summary>
	/// Four ints per zone; entry 0 is the entrance road index and entry 2 the exit road index, and
	/// a negative value marks a side with no road.
	/// </summary>
	public int[]		idx_zone;

	/// <summary>
	/// Order matters: read_ref must exist before road queries run, and a FieldLight must be in the
	/// scene or the lookups below throw.
	/// </summary>
	void Awake()
	{
		// make road reference
		_make_road_reference();
		_make_static();

		FieldLight fl = FindObjectOfType<FieldLight>();
		fl.GetComponent<Light>().shadowStrength = 0.8f;


		// Both unit classes read the rim colour from these statics.
		UnitBase.colRim = fl.rim;
		GameModelWrapper.colRim = fl.rim;
	}

	/// <summary>
	/// Runs as a coroutine so that, in an editing scene, it can wait frames until the animation
	/// container exists before it sets up a playable hero.
	/// </summary>
	System.Collections.IEnumerator Start()
	{
		if (Application.loadedLevelName.EndsWith("Edit"))
		{
			// Yields one frame at a time until the container's static instance is assigned.
			while (!ContainerSys.AniContainer.single)
				yield return null;

			// Tries the plain name first and then the _0 variant; if neither exists the next line
			// throws.
			UnitBattle hero = Any.CHILD<UnitBattle>(transform, "ObjEvent/StartHero");
			if (!hero) hero = Any.CHILD<UnitBattle>(transform, "ObjEvent/StartHero_0");
			hero.enabled = true;
			// Allocates the hero's buff and abnormal-state arrays, as nothing else sets them up in
			// this scene.
			hero.buffVal = new float[131];
			hero.abnormal = new ABNState[15];
			World.mainHero = hero;

			// edit 전용입니다.				
			var cam = Camera.main.GetComponent<FieldCamera>();
			cam.target = hero.transform;
			cam.enabled = true;
			World.cam = cam;
		}
	}

	/// <summary>
	/// Brute force: each vertex is tested against every road segment, costing sizeX * sizeY *
	/// roads.Length distance checks. For example vertex (x 4, y 6) sits at (2, 3) and gets the
	/// index of the closest segment.
	/// </summary>
	void _make_road_reference()
	{
		read_ref 	= new int[sizeX * sizeY];

		float pX, pY;
		for(int y = 0; y < sizeY; y++)
		{
			for(int x = 0; x < sizeX; x++)
			{
				int idx = y * sizeX + x;
				pX = x * PART_V; pY = y * PART_V;
				Vector2 pos = new Vector2(pX, pY);

				float dist 	= float.MaxValue;
				for(int i = 0; i < roads.Length; i++)
				{
					// get next
					int a	= i == roads.Length - 1 ? 0 : i+1;
					float t = FieldUtil.DistancePointToSegment(pos, roads[i], roads[a]);
					// Strict less-than keeps the lower segment index on an exact tie.
					if(t < dist)
					{
						dist 		= t;
						read_ref[idx] = i;
					}
				}
			}
		}
	}

	/// <summary>
	/// MINIMAP_SCALE converts world road coordinates to minimap units.
	/// </summary>
	public static float MINIMAP_SCALE 	= 0.0125f;
	public static float MINIMAP_SIGHT 	= 0.085f;

	/// <summary>
	/// Makes a smooth closed curve through all road points, then drops samples that lie on nearly
	/// straight runs so minimapline keeps only the points where direction changes.
	/// </summary>
	public void AwakeMinimap()
	{
		minimapline = new List<Vector2>();

		List<Vector2> 	listMinimapCatmull 	= new List<Vector2>();
		// Each segment uses its neighbours on both sides as Catmull-Rom control points, wrapping
		// around the loop.
		for(int i = 0; i >= 0 && i < roads.Length; i++)
		{
			int i2 	= _getRoadIdx_next(i);
			Vector2 	p0	= roads[_getRoadIdx_prev(i)],
						p1	= roads[i],
						p2	= roads[i2],
						p3	= roads[_getRoadIdx_next(i2)];
			FieldUtil.PresetCatmull2(p0, p1, p2, p3);
			// p stops short of 1, so a segment's end sample is left to the next segment's start.
			for(float p = 0; p < 1.0f; p+=MINI_MAP_RATE)
				listMinimapCatmull.Add(FieldUtil.Catmull2FromPreset(p));
		}

		// Simplification needs at least prev and one point after it.
		if(listMinimapCatmull.Count < 2)
		{
			GameDebug.LogError("listMinimapCatmul has not enought elements!");
			return;
		}

		Vector2		diff1, 
					diff2;
		// prev is the last kept sample, curr the one after it, and next scans forward while the
		// direction from prev stays close to the direction prev to curr.
		int 		prev = _add_mimimap_road(0, listMinimapCatmull), 
					curr = prev + 1, 
					next = prev + 2;

		while(prev >= 0 && prev < listMinimapCatmull.Count)
		{
			diff1 = listMinimapCatmull[curr] - listMinimapCatmull[prev];
			diff2 = listMinimapCatmull[next] - listMinimapCatmull[prev];
			// Once prev to next bends away from prev to curr, next is kept and scanning restarts
			// from it; otherwise next just advances, wrapping to 0 at the end.
			if(Vector2.Dot(diff1.normalized, diff2.normalized) < MINI_MAP_SMOOTH_VAL)
			{
				prev = _add_mimimap_road(next, listMinimapCatmull);
				curr = prev + 1 < listMinimapCatmull.Count ? prev + 1 : 0;
				next = curr + 1 < listMinimapCatmull.Count ? curr + 1 : 0;
			}
			else
				next = next + 1 < listMinimapCatmull.Count ? next + 1 : 0;

			// Ends when next has wrapped past the start, meaning the whole loop has been scanned.
			if(prev < listMinimapCatmull.Count && next < prev)
				break;
		}
		// Repeats the first sample so the outline closes.
		_add_mimimap_road(0, listMinimapCatmull);
	}

	/// <summary>
	/// Appends one scaled sample and returns its index, or -1 for an out-of-range index, which also
	/// stops the loop in AwakeMinimap.
	/// </summary>
	internal int _add_mimimap_road(int idx, List<Vector2> prevCatmul)
	{
		if(idx < 0 || idx >= prevCatmul.Count)
		{
			GameDebug.LogError("Add invalid index to minimap road! idx: " + idx + ", prevCatmul.Lenght: " + prevCatmul.Count);
			return -1;
		}
		minimapline.Add(prevCatmul[idx] * MINIMAP_SCALE);
		return idx;
	}

	/// <summary>
	/// Both helpers wrap the road index around the closed loop.
	/// </summary>
	internal int _getRoadIdx_next(int idx)
	{
		return idx + 1 < roads.Length ? idx + 1 : 0;
	}

	internal int _getRoadIdx_prev(int idx)
	{
		return idx - 1 >= 0 ? idx - 1 : roads.Length - 1;
	}

	public Vector2 GetPointToFinal(Vector2 pos, Vector2 final, float radius)
	{
		return FieldUtil.GetPointToFinal(roads, pos, final, radius);
	}

	/// <summary>
	/// Handles a single wrap only: -1 becomes roads.Length - 1 and roads.Length becomes 0.
	/// </summary>
	int _idx_road(int idx)
	{
		if(idx < 0) return idx + roads.Length;
		else if(idx > roads.Length - 1) return idx - roads.Length;
		else return idx;
	}

	/// <summary>
	/// Prepares FieldUtil's shared Catmull-Rom state for the segment from roads[idx] to
	/// roads[idx+1].
	/// </summary>
	void PresetCatmullRoad(int idx)
	{
		FieldUtil.PresetCatmull2(roads[_idx_road(idx-1)], 
			roads[_idx_road(idx+0)], 
			roads[_idx_road(idx+1)], 
			roads[_idx_road(idx+2)]);
	}

	/// <summary>
	/// Inserts a point halfway along segment idx. For example [A, B, C, D] with idx 1 becomes [A,
	/// B, M, C, D].
	/// </summary>
	public void AddRoadPoint(int idx)
	{
		// Caps the loop at 999 points.
		if(roads.Length == 999)
			return;

		int newCount = roads.Length + 1;
		Vector2[] newList = new Vector2[newCount];

		int beforeIdx = 0;
		bool done = false;
		for(int i=0; i<newCount; i++)
		{
			// The done flag makes sure only one interpolated point is inserted before roads[idx+1]
			// is copied.
			if(beforeIdx == idx+1 && !done)
			{
				done = true;
				// The interpolation runs on fr's line before roads is replaced, so it still refers
				// to the old points.
				newList[i] = fr.GetInterplated(idx, 0.5f);
			}
			else
			{
				newList[i] = roads[beforeIdx];
				beforeIdx++;
			}
		}

		roads = newList;
		fr.RefreshLine();
	}

	public void AdjustBrush(FieldBrush brush)
	{
		if(brush.mode == FieldBrush.BrushMode.Bumpy)
			_brush_bumpy(brush);

		else if(brush.mode == FieldBrush.BrushMode.Flatten)
			_brush_flatten(brush);

		else if(brush.mode == FieldBrush.BrushMode.Rectangle)
			_brush_rectangle(brush);

		else if(brush.mode == FieldBrush.BrushMode.Texture)
			_brush_texture(brush);
	}

	/// <summary>
	/// Turns the editable grid into runtime geometry: tiles of at most 15 by 15 quads, each split
	/// into up to four meshes by texture type. It then rebuilds ObjEvent and deletes editor
	/// helpers. Everything after the tile pass runs even when texA is unset.
	/// </summary>
	public void Build()
	{
		Shader ab = Shader.Find("Field/ByDoubleTex");
		Shader at = Shader.Find("Field/ByTexType");

		// Materials 0 to 2 blend two textures each (A+B, A+C, B+C) and material 3 uses all three;
		// the index matches the value returned by _get_type_from_tri.
		Material[] m = new Material[4];
		if(texA != null)
		{
			for(int i=0; i<3; i++) 
				m[i] = new Material(ab);
			
			m[3] = new Material(at);

			m[0].SetTexture("_MainTex", texA);
			m[0].SetTexture("_SubTex", texB);
			m[0].SetTextureScale("_MainTex", Vector2.one * tex_scale[0]);
			m[0].SetTextureScale("_SubTex", Vector2.one * tex_scale[1]);

			m[1].SetTexture("_MainTex", texA);
			m[1].SetTexture("_SubTex", texC);
			m[1].SetTextureScale("_MainTex", Vector2.one * tex_scale[0]);
			m[1].SetTextureScale("_SubTex", Vector2.one * tex_scale[2]);

			m[2].SetTexture("_MainTex", texB);
			m[2].SetTexture("_SubTex", texC);
			m[2].SetTextureScale("_MainTex", Vector2.one * tex_scale[1]);
			m[2].SetTextureScale("_SubTex", Vector2.one * tex_scale[2]);

			m[3].SetTexture("_MainTex", texA);
			m[3].SetTexture("_TypeBTex", texB);
			m[3].SetTexture("_TypeCTex", texC);
			m[3].SetTextureScale("_MainTex", Vector2.one * tex_scale[0]);
			m[3].SetTextureScale("_TypeBTex", Vector2.one * tex_scale[1]);
			m[3].SetTextureScale("_TypeCTex", Vector2.one * tex_scale[2]);

			// Tiles start every 15 vertices and reach one vertex further, so neighbouring tiles
			// share an edge row. With sizeY 128 the last tile starts at 120 and holds 7 quad rows.
			for(int tileY = 0; tileY < sizeY; tileY += 15)
			{
				int idxYMax = Mathf.Min(sizeY, tileY + 15 + 1);
				if(tileY >= sizeY - 1)
					break;

				for(int tileX = 0; tileX < sizeX; tileX += 15)
				{
					int idxXMax = Mathf.Min(sizeX, tileX + 15 + 1);
					if(tileX >= sizeX - 1)
						break;

					// Expected index count, six per quad; each triangle falls into exactly one
					// type, so the four passes together should add up to this.
					int iPrevCount = (idxXMax - tileX - 1) * (idxYMax - tileY - 1) * 6;
					int iCountTotal = 0;

					for(int t = 0; t < 4; t++)
					{
						// to object mesh
						List<int> lstIdxOld = new List<int>();
						// lstIdxOld maps a local vertex number to its grid index, and lstIdxNew
						// holds triangle indices in local numbering, so each mesh carries only the
						// vertices it uses.
						List<int> lstIdxNew = new List<int>();
						for(int dy = tileY; dy < idxYMax - 1; dy++)
						{
							for(int dx = tileX; dx < idxXMax - 1; dx++)
							{
								int idx0 = dy * sizeX + dx;
								int idx1 = (dy + 1) * sizeX + dx;

								// Same winding as _make_triangle, so the triangle count check
								// lines up.
								int[] idxA 	= new int[3] { idx0+1, idx0, idx1+1 };
								if(t == _get_type_from_tri(idxA[0], idxA[1], idxA[2]))
								{
									for(int i = 0; i < 3; i++)
									{
										// A vertex already used by this tile and type reuses its
										// local index instead of being duplicated.
										if(lstIdxOld.Contains(idxA[i]))
										{
											lstIdxNew.Add(lstIdxOld.IndexOf(idxA[i]));
										}
										else
										{
											lstIdxNew.Add(lstIdxOld.Count);
											lstIdxOld.Add(idxA[i]);
										}
									}
								}
								int[] idxB 	= new int[3] { idx1+1, idx0, idx1 };
								if(t == _get_type_from_tri(idxB[0], idxB[1], idxB[2]))
								{
									for(int i = 0; i < 3; i++)
									{
										if(lstIdxOld.Contains(idxB[i]))
										{
											lstIdxNew.Add(lstIdxOld.IndexOf(idxB[i]));
										}
										else
										{
											lstIdxNew.Add(lstIdxOld.Count);
											lstIdxOld.Add(idxB[i]);
										}
									}
								}
							}
						}
						// Types with no triangles in this tile make no object.
						if(lstIdxNew.Count <= 0)
							continue;

						iCountTotal += lstIdxNew.Count;

						// set buffer
						List<Color> 	lstColor = new List<Color>();
						List<Vector2>	lstUv = new List<Vector2>();
						List<Vector3>	lstNor = new List<Vector3>();
						List<Vector3>	lstVer = new List<Vector3>();
						foreach(int i in lstIdxOld)
						{
							lstVer.Add(vertices[i]);
							lstNor.Add(normals[i]);
							lstUv.Add(uvs[i]);

							Color c = colors[i];
							// Moves colour weights between channels to fit each type's two-texture
							// material: type 1 (no green) moves red into green, and type 2 (no
							// blue) moves green into blue and red into green.
							if(t == 1)
							{
								c.g = c.r;
								c.r = 0;
							}
							else if(t == 2)
							{
								c.b = c.g;
								c.g = c.r;
							}
							lstColor.Add(c);
						}

						// The name encodes tile column, tile row and type, such as Tile2x5t3.
						string name = "Tile" + (tileX / 15) + "x" + (tileY / 15) + "t" + t;
						Mesh mesh       = new Mesh();
						mesh.name		= name;
						mesh.vertices 	= lstVer.ToArray();
						mesh.normals    = lstNor.ToArray();
						mesh.colors   	= lstColor.ToArray();
						mesh.uv   		= lstUv.ToArray();
						mesh.triangles  = lstIdxNew.ToArray();
						mesh.RecalculateBounds();

						// create object
						GameObject tile        = new GameObject(name);
						tile.transform.parent  = transform;
						MeshFilter mf           = tile.AddComponent<MeshFilter>();
						mf.sharedMesh           = mesh;
						MeshRenderer mr         = tile.AddComponent<MeshRenderer>();
						mr.sharedMaterial       = m[t];
						mr.receiveShadows       = true;
						mr.castShadows			= false;
					}

					// Logged only; the tiles are kept either way.
					if(iCountTotal != iPrevCount)
						GameDebug.LogError("Made " + iCountTotal + " Triangles != Predict " + iPrevCount);

				}
			}
		}

		// Removes the editing plane, since the tiles replace it.
		DestroyImmediate(GetComponent<MeshFilter>());
		DestroyImmediate(GetComponent<MeshRenderer>());

		// make event object
		Transform ev  = transform.FindChild("ObjEvent");
		// The old container is renamed first so the new ObjEvent can be found by name while the
		// old one is still being copied.
		ev.name       = "ObjToDelete";
		Transform eve = new GameObject("ObjEvent").transform;
		eve.parent    = transform;
		eve.localPosition = Vector3.zero;
		eve.localRotation = Quaternion.identity;
		eve.localScale = Vector3.one;
		eve.SetSiblingIndex(2);

		// copy
		Dictionary<FieldEvent, FieldEvent> eves = new Dictionary<FieldEvent, FieldEvent>();
		// First pass creates a bare copy of each event and keeps the old-to-new map; the second
		// pass gives every copy that whole map, so copying happens only once all copies exist.
		foreach(Transform o in ev)
		{
			FieldEvent fe = o.GetComponent<FieldEvent>();
			FieldEvent fc = new GameObject(o.name).AddComponent<FieldEvent>();
			SeeThrough cst = o.GetComponent<SeeThrough>();
			if(cst)
			{
				SeeThrough nst = fc.gameObject.AddComponent<SeeThrough>();
				nst.check_bottom = cst.check_bottom;
				nst.use_z = cst.use_z;
				nst.size = cst.size;
			}
			fc.transform.parent  = eve;
			eves.Add(fe, fc);
		}
		foreach(KeyValuePair<FieldEvent, FieldEvent> f in eves)
		{
			f.Value.CopyFrom(eves);
		}

		DestroyImmediate(ev.gameObject);
		{
			// Strips FieldObject components from both baked groups but keeps their GameObjects.
			Transform bake    = transform.FindChild("ObjLow");
			for(int i = 0; i < bake.childCount; ++i)
			{
				FieldObject fo = bake.GetChild(i).GetComponent<FieldObject>();
				if(fo != null)
				{
					DestroyImmediate(fo);
				}
			}
		}
		{
			Transform bake    = transform.FindChild("ObjHigh");
			for(int i = 0; i < bake.childCount; ++i)
			{
				FieldObject fo = bake.GetChild(i).GetComponent<FieldObject>();
				if(fo != null)
				{
					DestroyImmediate(fo);
				}
			}
		}

		// Editor helper children, if present, are deleted.
		string[] obj = new string[3] { "Point", "RoadLine", "Brush"};
		foreach(string o in obj)
		{
			Transform fo = transform.FindChild(o);
			if(fo != null)
			{
				DestroyImmediate(fo.gameObject);
			}
		}

		string[] con = new string[2] { "AniContainer", "TextAssetContainer" };
		foreach(string c in con)
		{
			GameObject container = GameObject.Find(c);
			if(container != null)
			{
				DestroyImmediate(container);
			}
		}

		// should be destroy lines
		LineRenderer[] lines = FindObjectsOfType<LineRenderer>();
		foreach(LineRenderer l in lines)
		{
			DestroyImmediate(l.gameObject);
		}

		// camera
		Camera cam      = FindObjectOfType<Camera>();
		// The first Camera found gets its clear flags set, then its GameObject is destroyed.
		cam.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;

		// destroy default camera
		if(cam) DestroyImmediate(cam.gameObject);
	}

	public bool CheckAtRoad(int zone, Vector2 posNow, float radius, out Vector2 pushTo)
	{
		return FieldUtil.CheckAtRoad(roads, idx_zone, read_ref, PART_IV, sizeX, sizeY, zone, posNow, radius, out pushTo);
	}

	/// <summary>
	/// Resets every vertex to a flat plane with upward normals and pure blue weights, moves each
	/// marker to match, and pushes the arrays to meshPlane.
	/// </summary>
	public void Clear()
	{
		int idxAll = sizeX * sizeY;
		for(int idx=0;idx<idxAll;idx++)
		{
			int[] xy = IDX2XY(idx);

			// Uses a hard 0.5 spacing for the vertex positions.
			vertices[idx] = new Vector3(	xy[0] * 0.5f, 
					0.0f,
					xy[1] * 0.5f);
			normals[idx] = Vector3.up;
			colors[idx] = new Color(0, 0, 1);

			Transform point = _find_point(xy[0], xy[1]);
			point.localPosition = vertices[idx];
		}

		meshPlane.vertices  = vertices;
		meshPlane.normals   = normals;
		meshPlane.tangents  = null;
		meshPlane.colors    = colors;
	}
	public void ClearTangents()
	{
		meshPlane.tangents  = null;
	}

	public bool CrossAtRoad(int zone, Vector2 posNow)
	{
		return FieldUtil.CrossAtRoad(idx_zone, roads, read_ref, PART_IV, sizeX, sizeY, zone, posNow);
	}

	public float GetHeight(Vector3 pos)
	{
		return GetHeight(pos.x, pos.z);
	}

	public float GetHeight(Vector2 pos)
	{
		return GetHeight(pos.x, pos.y);
	}

	/// <summary>
	/// Takes world x and the world z coordinate (named y here).
	/// </summary>
	public float GetHeight(float x, float y)
	{
		return FieldUtil.GetHeight(PART_IV, vertices, sizeX, sizeY, x, y);
	}

	/// <summary>
	/// Lifts a 2D (x, z) position onto the terrain surface.
	/// </summary>
	public Vector3 GetVector3(Vector2 pos)
	{
		return new Vector3(pos.x, GetHeight(pos), pos.y);
	}

	public Vector3 GetVector3(Vector3 pos)
	{
		return new Vector3(pos.x, GetHeight(pos.x, pos.z), pos.z);
	}

	/// <summary>
	/// Returns the midpoint and facing of the entrance or exit road segment of a zone, or false
	/// with defaults when the zone index is out of range or that side has no road.
	/// </summary>
	public bool GetZoneInfo(int zone, bool entrance, out Vector3 pos, out Vector3 dir)
	{
		pos = Vector3.zero;
		dir = Vector3.forward;

		// idx_zone.Length / 4 is the zone count.
		if(zone < 0 || zone >= idx_zone.Length / 4) return false;

		int		idx0 = zone * 4;
		// Exit data is two entries after the entrance entry.
		if(entrance == false) idx0 += 2;

		if(idx_zone[idx0] < 0) return false;

		// The segment runs from i1 to i2, with control points taken one step outward on each side
		// through the zone-aware neighbour lookup.
		int 	i1 = idx_zone[idx0],
				i0 = _idx_by_zone(zone, i1, -1),
				i2 = _idx_by_zone(zone, i1, +1),
				i3 = _idx_by_zone(zone, i2, +1);
		FieldUtil.PresetCatmull2(roads[i0], roads[i1], roads[i2], roads[i3]);

		// The tangent comes from samples just either side of the midpoint.
		Vector2 	vCen 	= FieldUtil.Catmull2FromPreset(0.5f),
					vNext 	= FieldUtil.Catmull2FromPreset(0.51f),
					vPrev 	= FieldUtil.Catmull2FromPreset(0.49f);

		pos.Set(vCen.x, GetHeight(vCen), vCen.y);
		// Maps the 2D tangent onto the XZ plane before rotating it a quarter turn about Y to face
		// across the road.
		dir = vNext - vPrev;
		dir.z = dir.y;
		dir.y = 0;
		dir = Quaternion.Euler(0, 90, 0) * dir.normalized;

		return true;
	}

	/// <summary>
	/// Unlike GetZoneInfo this does no range or negative-index check on zone or idx_zone.
	/// </summary>
	public Vector2 GetZonePoint(int zone, bool entrance)
	{
		int idx0 = zone * 4;
		int idx1 = entrance ? idx_zone[idx0+0] : idx_zone[idx0+2];

		int i0 = _idx_by_zone(zone, idx1, -1),
			i2 = _idx_by_zone(zone, idx1, +1),
			i3 = _idx_by_zone(zone, i2, +1);
		FieldUtil.PresetCatmull2(roads[i0], roads[idx1], roads[i2], roads[i3]);

		// Parameters 0 and 1 of the Catmull-Rom curve are the segment endpoints.
		last_l = FieldUtil.Catmull2FromPreset(0.0f);
		last_r = FieldUtil.Catmull2FromPreset(1.0f);

		Vector2 line = last_r - last_l;
		// Crossing up with the chord gives (z, 0, -x), a horizontal perpendicular; for the exit it
		// is flipped.
		Vector3 crosses = Vector3.Cross(Vector3.up, new Vector3(line.x, 0.0f, line.y));
		if(entrance == false) crosses = -crosses;
		
		// Chord midpoint pushed half a world unit sideways.
		return (last_r + last_l) * 0.5f + new Vector2(crosses.x, crosses.z).normalized * 0.5f;
	}

	/// <summary>
	/// Must run before any other editing call, because it allocates every per-vertex array, the
	/// mesh, the markers and the road.
	/// </summary>
	public void Init(int xTo, int yTo, Texture tex_point_to)
	{
		sizeX 		= xTo;
		sizeY 		= yTo;
		tex_point 	= tex_point_to;

		int idxAll = sizeX * sizeY;

		vertices = new Vector3[idxAll];
		uvs = new Vector2[idxAll];
		normals = new Vector3[idxAll];
		colors = new Color[idxAll];

		for(int y=0;y<sizeY;y++)
		{
			for(int x=0;x<sizeX;x++)
			{
				int idx = y*sizeX + x;
				// With sizeX 128 the grid spans (128 - 1) * 0.5 = 63.5 world units.
				vertices[idx] = new Vector3(	 x*(PART_V), 
										0.0f,
										y*(PART_V));

				// UV advances 0.2 per vertex, so a texture repeats every five vertices before
				// tex_scale is applied.
				uvs[idx] = new Vector2(	x*(PART_TV), 
										y*(PART_TV));

				normals[idx] = Vector3.up;
				colors[idx] = new Color(0, 0, 1);
			}
		}

		// Triangles must exist before the mesh is given them.
		_make_triangle(sizeX, sizeY);

		Mesh mesh    = new Mesh();
		mesh.vertices   = vertices;
		mesh.colors     = colors;
		mesh.normals    = normals;
		mesh.uv         = uvs;
		mesh.triangles  = triangles;
		mesh.RecalculateBounds();

		mesh.name       = "Plane";
		
		meshPlane       = mesh;
		
		// This mesh gets a flat-colour material; ShowTex can swap it for the textured one.
		MeshFilter mf   = gameObject.AddComponent<MeshFilter>();
		mf.mesh         = mesh;
		MeshRenderer mr = gameObject.AddComponent<MeshRenderer>();
		mr.sharedMaterial  = new Material(Shader.Find("Field/Coloring"));

		_make_point();

		// ObjLow and ObjHigh are marked static; ObjEvent is not.
		GameObject bake       = new GameObject("ObjLow");
		bake.transform.parent = transform;

		bake.transform.localPosition = Vector3.zero;
		bake.isStatic = true;

		bake       = new GameObject("ObjHigh");
		bake.transform.parent = transform;
		
		bake.transform.localPosition = Vector3.zero;
		bake.isStatic = true;

		bake       	= new GameObject("ObjEvent");
		bake.transform.parent = transform;

		bake.transform.localPosition = Vector3.zero;

		// make a road for 4-zone.
		roads = new Vector2[4];

		// The default road is a diamond through the midpoints of the four edges; with a 128 grid
		// they are (0, 31.75), (31.75, 63.5), (63.5, 31.75) and (31.75, 0).
		float w = (sizeX - 1) * PART_V;
		float h = (sizeY - 1) * PART_V;

		roads[0] = new Vector2(0, h * 0.5f);
		roads[1] = new Vector2(w * 0.5f, h);
		roads[2] = new Vector2(w, h * 0.5f);
		roads[3] = new Vector2(w * 0.5f, 0);

		bake             = new GameObject("RoadLine");
		bake.transform.parent = transform;
		bake.transform.localPosition = Vector3.zero;
		bake.isStatic = true;
		// FieldRoad is initialised with this grid and then hidden.
		fr = bake.AddComponent<FieldRoad>();
		fr.Init(this);
		fr.gameObject.SetActive(false);

		tex_scale = new float[3];
		for(int i=0;i<3;i++) tex_scale[i]= 1.0f;
	}

	/// <summary>
	/// Resets every marker to white.
	/// </summary>
	public void InvalidePoint()
	{
		foreach(Transform t in trPts)
			t.GetComponent<Renderer>().sharedMaterial.color = Color.white;
	}

	/// <summary>
	/// False when there is no Point container at all.
	/// </summary>
	public bool IsShowPt()
	{
		Transform p = transform.FindChild("Point");

		if(p == null) return false;

		return p.gameObject.activeSelf;
	}

	/// <summary>
	/// Shifts heights, normals and colours by (xMove, yMove) vertices while x/z positions and UVs
	/// stay put; samples from beyond the edge are clamped, so border values repeat. With xMove 2,
	/// column 5 takes column 3 and columns 0 and 1 both take column 0.
	/// </summary>
	public void Move(int xMove, int yMove)
	{
		int idxAll	= sizeX * sizeY;

		Color[]		color 	= new Color[idxAll];
		Vector2[] 	uv 	 	= new Vector2[idxAll];
		Vector3[] 	nor	 	= new Vector3[idxAll];
		Vector3[] 	ver	 	= new Vector3[idxAll];

		for(int y=0; y<sizeY; ++y)
		{
			for(int x=0; x<sizeX; ++x)
			{
				int idx = XY2IDX(x, y);
				int idxFrom = XY2IDX_CLAMP(x-xMove, y-yMove);
				if(idxFrom < 0)
					idxFrom = idx;

				// Only the height comes from the source vertex.
				ver[idx] = vertices[idx];
				ver[idx].y = vertices[idxFrom].y;
				uv[idx] = uvs[idx];
				nor[idx] = normals[idxFrom];
				color[idx] = colors[idxFrom];
			}
		}

		vertices = ver;
		normals = nor;
		uvs = uv;
		colors = color;

		// The same shift in world units moves baked objects and road points so they stay on the
		// terrain they sat on.
		Vector3 xyz = new Vector3(xMove * PART_V, 0, yMove * PART_V);

		Transform bake = transform.FindChild("ObjLow");
		for(int i = 0; i < bake.childCount; ++i)
		{
			Transform tr = bake.GetChild(i);
			tr.localPosition = tr.localPosition + xyz;
		}
		bake = transform.FindChild("ObjHigh");
		for(int i = 0; i < bake.childCount; ++i)
		{
			Transform tr = bake.GetChild(i);
			tr.localPosition = tr.localPosition + xyz;
		}
		for(int i = 0; i < roads.Length; ++i)
		{
			roads[i] = new Vector2(roads[i].x + xyz.x, roads[i].y + xyz.z);
		}
		fr.RefreshLine();

		// A fresh mesh gets recalculated normals, and the markers are rebuilt at the new heights.
		Mesh mesh    = new Mesh();
		mesh.vertices   = vertices;
		mesh.colors     = colors;
		mesh.normals    = normals;
		mesh.uv         = uvs;
		mesh.triangles  = triangles;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		
		mesh.name       = "Plane";

		meshPlane       = mesh;
		
		MeshFilter mf   = GetComponent<MeshFilter>();
		mf.mesh         = meshPlane;

		_make_point();
	}

	/// <summary>
	/// Replaces the skybox with the FieldLight's sky colour as camera background, brings the
	/// normals array back in line with the mesh, and removes colliders under both baked groups.
	/// </summary>
	public void Optimizing()
	{
		// Change Skybox to Color
		FieldLight l = FindObjectOfType<FieldLight>();
		if(Camera.main)
			Camera.main.backgroundColor = l.sky;
		RenderSettings.skybox = null;

		// Copies the recalculated normals back so later edits start from them.
		meshPlane.RecalculateNormals();
		normals = meshPlane.normals;

		Transform trLow = transform.FindChild("ObjLow");
		Collider[] col = trLow.GetComponentsInChildren<Collider>();
		if(col != null)
		{
			foreach(Collider c in col)
			{
				if(c)
					DestroyImmediate(c);
			}
		}
		Transform trHigh = transform.FindChild("ObjHigh");
		col = trHigh.GetComponentsInChildren<Collider>();
		if(col != null)
		{
			foreach(Collider c in col)
			{
				if(c)
					DestroyImmediate(c);
			}
		}
	}

	public void Point2Road()
	{
		fr.Point2Road();
	}

	/// <summary>
	/// Returns the grid index nearest a world position, clamped into the grid.
	/// </summary>
	public int POS2IDX_CLAMP(float x, float y)
	{
		return FieldUtil.POS2IDX_CLAMP(PART_IV, sizeX, sizeY, x, y);
	}

	/// <summary>
	/// Removes road point idx, never going below four points. For example [A, B, C, D, E] with idx
	/// 2 becomes [A, B, D, E].
	/// </summary>
	public void RemoveRoadPoint(int idx)
	{
		if(roads.Length < 5)
			return;

		int newCount = roads.Length - 1;
		Vector2[] newList = new Vector2[newCount];
		
		int beforeIdx = 0;
		for(int i = 0; i < newCount; i++)
		{
			// Skips the source index once when it reaches idx.
			if(beforeIdx == idx)
				beforeIdx++;
			
			newList[i] = roads[beforeIdx];
			beforeIdx++;
		}
		roads = newList;
		fr.RefreshLine();
	}

	/// <summary>
	/// Keeps existing vertices where the old and new grids overlap and fills new area with flat
	/// default vertices.
	/// </summary>
	public void Resize(int xNew, int yNew)
	{
		int idxAll	= xNew * yNew;

		Color[]		color 	= new Color[idxAll];
		Vector2[] 	uv 	 	= new Vector2[idxAll];
		Vector3[] 	nor	 	= new Vector3[idxAll];
		Vector3[] 	ver	 	= new Vector3[idxAll];

		for(int y=0; y<yNew; ++y)
		{
			for(int x=0; x<xNew; ++x)
			{
				int idx = y * xNew + x;
				// Reads with the old sizeX stride, which is why sizeX and sizeY change only after
				// this loop.
				if(x < sizeX && y < sizeY)
				{
					int idxFrom	= y * sizeX + x;
					ver[idx]	= vertices[idxFrom];
					uv[idx]	= uvs[idxFrom];
					color[idx]	= colors[idxFrom];
				}
				else
				{
					ver[idx]	= new Vector3(	x * PART_V, 
							0.0f,
							y * PART_V);
					uv[idx]	= new Vector2(	x * PART_TV, 
							y * PART_TV);
					
					color[idx] 	= new Color(0,0,1);
				}

				// All normals reset to up; the recalculated normals end up only in the mesh, not
				// in this array.
				nor[idx]	= Vector3.up;
			}
		}

		vertices 	= ver;
		normals 	= nor;
		uvs 		= uv;
		colors 		= color;
		
		// Triangles are rebuilt for the new size before the mesh uses them.
		_make_triangle(xNew, yNew);
		Mesh mesh		= new Mesh();
		mesh.vertices 	= vertices;
		mesh.colors 	= colors;
		mesh.normals 	= normals;
		mesh.uv 		= uvs;
		mesh.triangles 	= triangles;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		
		mesh.name 		= "Plane";
		
		meshPlane 		= mesh;
		
		MeshFilter mf 	= GetComponent<MeshFilter>();
		mf.mesh 		= meshPlane;

		// Markers are rebuilt last, as _make_point uses the new sizes.
		sizeX 			= xNew;
		sizeY 			= yNew;
		
		_make_point();
	}

	public void ShowPt(bool show)
	{
		Transform p = transform.FindChild("Point");

		if(p == null) return;

		p.gameObject.SetActive(show);
	}

	/// <summary>
	/// Records the flag even when there is no renderer to update.
	/// </summary>
	public void ShowTex(bool show)
	{
		showTex = show;

		if(GetComponent<Renderer>() == null) return;

		if(show)
		{
			// texture
			GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Field/ByTexType"));
			GetComponent<Renderer>().sharedMaterial.mainTexture          = texA;
			GetComponent<Renderer>().sharedMaterial.SetTexture("_MainTex", texA);
			GetComponent<Renderer>().sharedMaterial.SetTexture("_TypeBTex", texB);
			GetComponent<Renderer>().sharedMaterial.SetTexture("_TypeCTex", texC);
			GetComponent<Renderer>().castShadows      = false;
			GetComponent<Renderer>().receiveShadows   = true;
		}
		else
		{
			// color
			GetComponent<Renderer>().sharedMaterial    = new Material(Shader.Find("Field/Coloring"));
		}
	}

	/// <summary>
	/// Turns the markers inside the brush circle green and remembers them.
	/// </summary>
	public void ShowValidePoint(FieldBrush brush)
	{
		// invalid before point
		foreach(int i in trPtNear)
		{
			trPts[i].GetComponent<Renderer>().sharedMaterial.color = Color.white; 
		}
		trPtNear.Clear();

		// valid new point
		Vector3 xyzB 	= brush.transform.localPosition;
		Vector2 posB 	= new Vector2(xyzB.x, xyzB.z);

		// Converts the brush's world bounds to grid columns and rows by multiplying by PART_IV;
		// despite the names, maxSizeX is the left column and minSizeX the right. With the brush at
		// x 10 and size 2 that is columns 16 to 24.
		int maxSizeX	= Mathf.CeilToInt((posB.x - brush.size) * PART_IV);
		int minSizeX 	= Mathf.FloorToInt((posB.x + brush.size) * PART_IV);
		int minSizeY 	= Mathf.CeilToInt((posB.y - brush.size) * PART_IV);
		int maxSizeY 	= Mathf.FloorToInt((posB.y + brush.size) * PART_IV);

		maxSizeX = Mathf.Clamp(maxSizeX, 0, sizeX - 1);
		minSizeX = Mathf.Clamp(minSizeX, 0, sizeX - 1);
		minSizeY = Mathf.Clamp(minSizeY, 0, sizeY - 1);
		maxSizeY = Mathf.Clamp(maxSizeY, 0, sizeY - 1);

		for(int y=minSizeY; y<maxSizeY+1; ++y)
		{
			for(int x=maxSizeX; x<minSizeX+1; ++x)
			{
				int idx = XY2IDX(x, y);
				float dist = Vector2.Distance(new Vector2(vertices[idx].x, vertices[idx].z), posB);

				// The square bounds are narrowed to the circle.
				if(dist > brush.size) continue;

				trPts[idx].GetComponent<Renderer>().sharedMaterial.color = Color.green;
				trPtNear.Add(idx);
			}
		}
	}

	/// <summary>
	/// Raises or lowers vertices toward a dome-shaped target, never past it, so repeated strokes do
	/// not stack.
	/// </summary>
	void _brush_bumpy(FieldBrush brush)
	{
		Vector3 xyzB 	= brush.transform.localPosition;
		Vector2 posB 	= new Vector2(xyzB.x, xyzB.z);

		int maxSizeX	= Mathf.CeilToInt((posB.x - brush.size) * PART_IV);
		int minSizeX 	= Mathf.FloorToInt((posB.x + brush.size) * PART_IV);
		int minSizeY 	= Mathf.CeilToInt((posB.y - brush.size) * PART_IV);
		int maxSizeY 	= Mathf.FloorToInt((posB.y + brush.size) * PART_IV);

		maxSizeX = Mathf.Clamp(maxSizeX, 0, sizeX - 1);
		minSizeX = Mathf.Clamp(minSizeX, 0, sizeX - 1);
		minSizeY = Mathf.Clamp(minSizeY, 0, sizeY - 1);
		maxSizeY = Mathf.Clamp(maxSizeY, 0, sizeY - 1);

		List<int> idxBefore = new List<int>();
		for(int y = minSizeY; y < maxSizeY+1; ++y)
		{
			for(int x = maxSizeX; x < minSizeX+1; ++x)
			{
				int idx = XY2IDX(x, y);
				float dist = Vector2.Distance(new Vector2(vertices[idx].x, vertices[idx].z), posB);

				if(dist > brush.size) continue;

				// The target height is sqrt(1 - (d/size)^2) * size * brush.height * 0.1. With size
				// 4 and brush.height 10 it is 4 at the centre and about 3.46 at distance 2.
				float height = dist / brush.size;
				height = Mathf.Sin(Mathf.Acos(height)) * brush.size * brush.height * .1f;

				// A positive target only lifts lower vertices and a negative one only sinks higher
				// ones; a zero target, at the rim, changes nothing.
				if(height < 0)
				{
					if(vertices[idx].y < height) continue;
				}
				else if(height > 0)
				{
					if(vertices[idx].y > height) continue;
				}
				else continue;

				_change_height(x, y, height);
				idxBefore.Add(idx);
			}
		}
		
		// Normals are recalculated only when something moved.
		if(idxBefore.Count > 0)
		{
			_calc_normal(idxBefore);
			meshPlane.vertices = vertices;
		}
	}

	/// <summary>
	/// Pulls each vertex in the circle 20% toward the mean height of its neighbours outside the set
	/// still to be processed, working from the rim inward.
	/// </summary>
	void _brush_flatten(FieldBrush brush)
	{
		Vector3 xyzB 	= brush.transform.localPosition;
		Vector2 posB 	= new Vector2(xyzB.x, xyzB.z);

		int maxSizeX	= Mathf.CeilToInt((posB.x - brush.size) * PART_IV);
		int minSizeX 	= Mathf.FloorToInt((posB.x + brush.size) * PART_IV);
		int minSizeY 	= Mathf.CeilToInt((posB.y - brush.size) * PART_IV);
		int maxSizeY 	= Mathf.FloorToInt((posB.y + brush.size) * PART_IV);

		maxSizeX = Mathf.Clamp(maxSizeX, 0, sizeX - 1);
		minSizeX = Mathf.Clamp(minSizeX, 0, sizeX - 1);
		minSizeY = Mathf.Clamp(minSizeY, 0, sizeY - 1);
		maxSizeY = Mathf.Clamp(maxSizeY, 0, sizeY - 1);

		List<int> area = new List<int>();
		for(int y = minSizeY; y < maxSizeY+1; ++y)
		{
			for(int x = maxSizeX; x < minSizeX+1; ++x)
			{
				int idx = XY2IDX(x, y);
				float dist = Vector2.Distance(new Vector2(vertices[idx].x, vertices[idx].z), posB);

				if(dist > brush.size) continue;
				
				area.Add(idx);
			}
		}

		List<int> idxBefore = new List<int>();
		// Picking the farthest remaining vertex first means rim vertices average against untouched
		// terrain, and inner vertices against ones already flattened.
		while(area.Count > 0)
		{
			float dist = -1;
			int idx = -1;
			foreach(int a in area)
			{
				float d = Vector2.Distance(new Vector2(vertices[a].x, vertices[a].z), posB);
				if(d > dist)
				{
					dist = d;
					idx = a;
				}
			}
			if(idx < 0) break;

			int[] xyFrom = IDX2XY(idx);
			int count = 0;
			float height = 0;
			// Neighbours off the grid or still in area are skipped; a vertex with none left is
			// removed without change.
			for(int i=0; i<(int)(preset.Length/2); ++i)
			{
				int idxNext = XY2IDX(xyFrom[0] + preset[i * 2 + 0], xyFrom[1] + preset[i * 2 + 1]);
				if(idxNext < 0)
					continue;

				if(area.Contains(idxNext))
					continue;

				count++;
				height += vertices[idxNext].y;
			}
			if(count > 0)
			{
				height /= count;
				_change_height(xyFrom[0], xyFrom[1], Mathf.Lerp(vertices[idx].y, height, .2f));
				idxBefore.Add(idx);
			}

			// Removing the vertex makes it count as a neighbour for the ones further in.
			area.Remove(idx);
		}

		if(idxBefore.Count > 0)
		{
			_calc_normal(idxBefore);
			meshPlane.vertices = vertices;
		}
	}

	/// <summary>
	/// Rectangle mode does nothing.
	/// </summary>
	void _brush_rectangle(FieldBrush brush)
	{
	}
	#region create tile object

	/// <summary>
	/// Paints one texture weight into the vertex colours: TypeA raises blue, TypeB green and TypeC
	/// red.
	/// </summary>
	void _brush_texture(FieldBrush brush)
	{
		Vector3 xyzB 	= brush.transform.localPosition;
		Vector2 posB 	= new Vector2(xyzB.x, xyzB.z);
		
		int maxSizeX	= Mathf.CeilToInt((posB.x - brush.size) * PART_IV);
		int minSizeX 	= Mathf.FloorToInt((posB.x + brush.size) * PART_IV);
		int minSizeY 	= Mathf.CeilToInt((posB.y - brush.size) * PART_IV);
		int maxSizeY 	= Mathf.FloorToInt((posB.y + brush.size) * PART_IV);
		
		maxSizeX = Mathf.Clamp(maxSizeX, 0, sizeX - 1);
		minSizeX = Mathf.Clamp(minSizeX, 0, sizeX - 1);
		minSizeY = Mathf.Clamp(minSizeY, 0, sizeY - 1);
		maxSizeY = Mathf.Clamp(maxSizeY, 0, sizeY - 1);

		bool change = false;
		for(int y = minSizeY; y < maxSizeY+1; ++y)
		{
			for(int x = maxSizeX; x < minSizeX+1; ++x)
			{
				int idx = XY2IDX(x, y);
				float dist = Vector2.Distance(new Vector2(vertices[idx].x, vertices[idx].z), posB);
				
				if(dist > brush.size) continue;
				
				// Weight is 1 inside half the radius and falls off linearly outside it. With size
				// 4, distance 1 gives 1 and distance 3 gives 0.5.
				float height = 1.0f - dist / brush.size;
				if(height > 0.5f)
					height = 1.0f;
				else height *= 2.0f;

				Color c = new Color(0, 0, 0);
				// A channel only grows; the leftover 1 - weight goes to whichever of the other two
				// channels was larger, ties going to the first one tested, and the third becomes
				// 0, so the three weights sum to 1.
				if(brush.tex == FieldBrush.BrushTexture.TypeA)
				{
					if(colors[idx].b < height)
					{
						if(colors[idx].g >= colors[idx].r)
							c.g = 1.0f - height;
						else
							c.r = 1.0f - height;

						c.b = height;
						colors[idx] = c;
					}
				}
				else if(brush.tex == FieldBrush.BrushTexture.TypeB)
				{
					if(colors[idx].g < height)
					{
						if(colors[idx].b >= colors[idx].r)
							c.b = 1.0f - height;
						else
							c.r = 1.0f - height;
						
						c.g = height;
						colors[idx] = c;
					}
				}
				else if(brush.tex == FieldBrush.BrushTexture.TypeC)
				{
					if(colors[idx].r < height)
					{
						if(colors[idx].b >= colors[idx].g)
							c.b = 1.0f - height;
						else
							c.g = 1.0f - height;
						
						c.r = height;
						colors[idx] = c;
					}
				}

				// Set for every vertex inside the circle, even when its colour stayed the same.
				change = true;
			}
		}
		if(change)
		{
			meshPlane.colors = colors;
		}
	}

	/// <summary>
	/// Recalculates normals for the changed vertices plus their eight-neighbour ring, since moving
	/// a vertex tilts its neighbours' faces too. The caller's list is extended in place.
	/// </summary>
	void _calc_normal(List<int> list)
	{
		if(list.Count == 0)
			return;

		List<int> idxOld = new List<int>();
		for(int i=0;i<list.Count;i++)
		{
			int[] xy = IDX2XY(list[i]);

			for(int j = 0; j < 8; j++)
			{
				int idx = XY2IDX(xy[0] + preset[j * 2 + 0], xy[1] + preset[j * 2 + 1]);
				if(idx < 0)
				{
					continue;
				}

				if(list.Contains(idx) || idxOld.Contains(idx))
				{
					continue;
				}

				idxOld.Add(idx);
			}
		}

		// Ring vertices are appended only after the scan, so they are not expanded again.
		list.AddRange(idxOld);

		for(int i=0;i<list.Count;i++)
		{
			int idxFrom = list[i];
			
			// make normal
			int[] xy = IDX2XY(idxFrom);
			int count = 0;

			Vector3 xFrom 	= vertices[idxFrom];
			Vector3 nor 	= Vector3.zero;

			// left/up is first normal
			if(xy[0] > 0)
			{
				// Each pair of edges is crossed in an order that points up on flat ground, and up
				// to four face normals are averaged; edge vertices use fewer.
				int idxHor = XY2IDX(xy[0] - 1, xy[1]);
				// left/top
				if(xy[1] > 0)
				{
					int idxVer 	= XY2IDX(xy[0], xy[1] - 1);

					count++;
					nor 	   += Vector3.Cross(vertices[idxVer] - xFrom, vertices[idxHor] - xFrom).normalized;
				}
				// left/down
				if(xy[1] < sizeY - 1)
				{
					int idxVer 	= XY2IDX(xy[0], xy[1] + 1);

					count++;
					nor 	   += Vector3.Cross(vertices[idxHor] - xFrom, vertices[idxVer] - xFrom).normalized;
				}
			}

			// right
			if(xy[0] < sizeX - 1)
			{
				int idxHor = XY2IDX(xy[0] + 1, xy[1]);
				// right.top
				if(xy[1] > 0)
				{
					int idxVer 	= XY2IDX(xy[0], xy[1] - 1);

					count++;
					nor 	   += Vector3.Cross(vertices[idxHor] - xFrom, vertices[idxVer] - xFrom).normalized;
				}
				// right.down
				if(xy[1] < sizeY - 1)
				{
					int idxVer 	= XY2IDX(xy[0], xy[1] + 1);

					count++;
					nor 	   += Vector3.Cross(vertices[idxVer] - xFrom, vertices[idxHor] - xFrom).normalized;
				}
			}

			// count is 0 only for a grid one vertex wide or tall.
			normals[idxFrom] = nor / (float)count;

		}
		meshPlane.normals = normals;
	}

	/// <summary>
	/// Keeps the vertex and its marker at the same height; meshPlane is updated by the caller.
	/// </summary>
	void _change_height(int x, int y, float height)
	{
		int idx 		= y * sizeX + x;

		vertices[idx].y = height;

		Transform tr 		= _find_point(x, y).transform;
		Vector3 xyz			= tr.localPosition;
		xyz.y 				= height;
		tr.localPosition 	= xyz;
	}

	Transform _find_point(int idx)
	{
		return _find_point(idx % sizeX, idx / sizeX);
	}

	/// <summary>
	/// Markers are found by the zero-padded name _make_point gives them; x 5, y 12 gives
	/// Point005x012.
	/// </summary>
	Transform _find_point(int x, int y)
	{
		Transform tr = transform.FindChild("Point");

		string name = "Point" + x.ToString("000") + "x" + y.ToString("000");
		
		return tr.FindChild(name);
	}

	/// <summary>
	/// Returns 0 when no vertex of the triangle has red, 1 when none has green, 2 when none has
	/// blue, and 3 otherwise, checked in that order, so a pure blue triangle is type 0.
	/// </summary>
	int _get_type_from_tri(int idx0, int idx1, int idx2)
	{
		if(colors[idx0].r + colors[idx1].r + colors[idx2].r <= 0)
			return 0;
		if(colors[idx0].g + colors[idx1].g + colors[idx2].g <= 0)
			return 1;
		if(colors[idx0].b + colors[idx1].b + colors[idx2].b <= 0)
			return 2;
		return 3;
	}

	int _idx_by_zone(int zone, int idx, int add)
	{
		return FieldUtil._idx_by_zone(roads, idx_zone, zone, idx, add);
	}

	/// <summary>
	/// Replaces all markers: it creates the Point container if missing, destroys the old markers
	/// and adds one billboard per vertex.
	/// </summary>
	void _make_point()
	{
		int idxAll = sizeX * sizeY;

		GameObject obj;
		Transform points = transform.FindChild("Point");
		if(points == null)
		{
			obj              = new GameObject();
			obj.name         = "Point";
			obj.transform.parent = transform;
			obj.transform.localPosition  = Vector3.zero;
			points           = obj.transform;
		}

		if(trPts != null)
		{
			// destroy old
			foreach(Transform tr in trPts)
			{
				DestroyImmediate(tr.gameObject);
			}
		}

		Shader billboard = Shader.Find("Field/SimpleBillboard");
		trPts = new Transform[idxAll];
		int idx = 0;
		for(int y = 0; y < sizeY; y++)
		{
			for(int x = 0; x < sizeX; x++)
			{
				// create empty parent
				obj              = new GameObject();
				obj.name         = "Point" + x.ToString("000") + "x" + y.ToString("000");
				obj.transform.parent = points;
				// Placed at the terrain height, so vertices must already be current.
				obj.transform.localPosition = GetVector3(new Vector2(x * PART_V, y * PART_V));

				// add components
				MeshFilter mf    = obj.AddComponent<MeshFilter>();
				mf.sharedMesh    = FieldUtil.MakeBillboardMesh();
				MeshRenderer mr  = obj.AddComponent<MeshRenderer>();
				// Each marker gets its own material so highlighting one does not recolour the
				// others.
				mr.sharedMaterial   = new Material(billboard);
				mr.sharedMaterial.mainTexture  = tex_point;

				trPts[idx++] = obj.transform;
			}
		}
	}

	void _make_static()
	{
		Any.ChangeIsStatic(transform, true);
	}
	/// <summary>
	/// Marks children whose name contains Tile, and their direct children, as static.
	/// </summary>
	void _make_static_tile()
	{
		foreach(Transform t in transform)
		{
			if(t.name.Contains("Tile") == false)
				continue;
			t.gameObject.isStatic = true;
			foreach(Transform tt in t)
				tt.gameObject.isStatic = true;
		}
	}

	/// <summary>
	/// Two triangles per quad, (L+1, L, D+1) and (D+1, L, D), where L is the quad's upper-left
	/// vertex and D the one below it. With width 3 the first quad gives (1, 0, 4) and (4, 0, 3).
	/// </summary>
	void _make_triangle(int width, int height)
	{
		int	idxAll	= (width-1) * (height-1) * 6;

		triangles = new int[idxAll];
		
		int triWidth = width - 1;
		int triHeight = height - 1;
		for(int y=0; y<triHeight; ++y)
		{
			for(int x=0; x<triWidth; ++x)
			{
				int idx			= (y*triWidth + x) * 6;
				int idxLeft 	= y*width + x;
				int idxDown 	= (y+1)*width + x;
				
				triangles[idx+0] = idxLeft+1;
				triangles[idx+1] = idxLeft;
				triangles[idx+2] = idxDown+1;
				
				triangles[idx+3] = triangles[idx+2];
				triangles[idx+4] = triangles[idx+1];
				triangles[idx+5] = idxDown;
			}
		}
	}

	#endregion

	Vector3 CalcNor(Vector3 p)
	{
		// Rotates p by 90 degrees about the axis of the rotation from p to up, giving a vector
		// perpendicular to p in the plane of p and up.
		Quaternion rot = Quaternion.FromToRotation(p.normalized, Vector3.up);
		float angle;
		Vector3 axis;
		rot.ToAngleAxis(out angle, out axis);
		if(Mathf.Abs(angle) > 180.0f)
			axis = -axis;

		return (Quaternion.AngleAxis(angle < 0 ? -90.0f : 90.0f, axis) * p).normalized;
	}

	/// <summary>
	/// Returns null for indices outside the grid. With sizeX 128, index 300 gives (44, 2).
	/// </summary>
	int[] IDX2XY(int idx)
	{
		if(idx < 0 || idx >= sizeX * sizeY)
			return null;

		int[] xy = new int[2];
		xy[0] = idx % sizeX;
		xy[1] = idx / sizeX;
		return xy;
	}

	/// <summary>
	/// Returns -1 off the grid, which the neighbour walks use to skip edge offsets.
	/// </summary>
	int XY2IDX(int x, int y)
	{
		if(x < 0 || x >= sizeX || y < 0 || y >= sizeY)
			return -1;

		return y * sizeX + x;
	}

	/// <summary>
	/// Clamps to the nearest edge vertex instead of failing, which is how Move repeats border
	/// values.
	/// </summary>
	int XY2IDX_CLAMP(int x, int y)
	{
		x = Mathf.Clamp(x, 0, sizeX - 1);
		y = Mathf.Clamp(y, 0, sizeY - 1);
		return y * sizeX + x;
	}
}
