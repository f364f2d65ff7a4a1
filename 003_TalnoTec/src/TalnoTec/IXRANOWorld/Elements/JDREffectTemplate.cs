/*
 * Parses an XML effect description into a reusable template. The constructor walks the root's
 * children in document order and collects named Virtual_, Color_ and Float_ entries, Option
 * settings, one EffObj subclass per visual element kind, and EffAni keyframe tracks. Each object
 * starts from built-in defaults, then takes the attributes of the virtual element named by its
 * "override" attribute, then its own attributes, so later values win. Objects pass state to
 * animations through the template: each object read sets default_ani_target and may register a
 * time offset, and animations read both afterwards. The virtual and time-offset tables exist only
 * during construction and are emptied when it ends.
 */
using CoreMath;
using EngineCore;
using JDRModel;
using TalnoTec.IXRANOWorld.States;
using System.Collections.Generic;
using System.Xml;

namespace TalnoTec.IXRANOWorld.Elements
{
	/// <summary>
	/// Holds one parsed effect: listObj and listAni in document order, the Option flags, and the
	/// named colors and floats that objects can still look up after construction.
	/// </summary>
	public class JDREffectTemplate
	{
		/// <summary>
		/// One effect object read from XML. Subclasses add attributes for their kind by overriding
		/// _ReadFrom and calling the base reader first. Setters are protected, so once the
		/// constructor returns only the readers have changed these values.
		/// </summary>
		public class EffObj
		{
			public JDREffectTemplate owner { get; protected set; }

			public XmlElement xmlEleOnEditor { get; protected set; }

			public bool active { get; protected set; }

			/// <summary>
			/// Filled only by EffPlane and EffBill, which store half of align_x/align_y
			/// (align_x="1" gives 0.5); zero for every other kind.
			/// </summary>
			public GVector3 align { get; protected set; }

			public float delayed_remove { get; protected set; }

			public bool distortion { get; protected set; }

			public GVector3 euler { get; protected set; }

			public string extern_eff { get; protected set; }

			public bool from_gr { get; protected set; }

			public bool global_size { get; protected set; }

			public string name { get; protected set; }

			public string parent { get; protected set; }

			public GVector3 pos { get; protected set; }

			public int queue { get; protected set; }

			public bool random_tiling { get; protected set; }

			/// <summary>
			/// True when parent starts with "UnitRef"; set at the end of _ReadFrom.
			/// </summary>
			public bool ref_unit { get; protected set; }

			public string render { get; protected set; }

			/// <summary>
			/// True only for an object that starts inactive and whose parent starts with "UnitRef".
			/// </summary>
			public bool set_pos_on_active { get; protected set; }

			public GVector3 size { get; protected set; }

			public bool special { get; protected set; }

			public bool static_angle { get; protected set; }

			public string tex_name { get; protected set; }

			public int tex_random { get; protected set; }

			/// <summary>
			/// When a tiling attribute is present, texOffset and texScale are derived from it.
			/// Otherwise they are read from tex_offset and tex_scale.
			/// </summary>
			public GVector3 texOffset { get; protected set; }

			public GVector3 texScale { get; protected set; }

			public GVector3 tiling { get; protected set; }

			public float timeOffset { get; protected set; }

			/// <summary>
			/// Text that follows "float_" in the y attribute. It is a key for GetFloat into the
			/// owner's dicFloat, and pos.y is left unchanged.
			/// </summary>
			public string y_name { get; protected set; }

			/// <summary>
			/// Set when y is exactly "unit_top"; pos.y then keeps its earlier value.
			/// </summary>
			public bool y_use_unit_top { get; protected set; }

			/// <summary>
			/// RGBA, defaulting to 0.5 on every channel. RGB comes from color or color_r/g/b only
			/// when col_name is absent, and alpha comes from color_a in every case.
			/// </summary>
			public GVector4 col { get; protected set; }

			public string col_name { get; protected set; }

			public bool castShadow { get; protected set; }

			public string mesh { get; protected set; }

			public bool recvShadow { get; protected set; }

			public bool trace_dir { get; protected set; }

			public int amount { get; protected set; }

			public float damping { get; protected set; }

			public float duration { get; protected set; }

			public bool duration_chaos { get; protected set; }

			public float emitRange { get; protected set; }

			public string end_parent { get; protected set; }

			public float fadeout { get; protected set; }

			public bool free { get; protected set; }

			public float grow { get; protected set; }

			public float life { get; protected set; }

			public bool mirror { get; protected set; }

			/// <summary>
			/// Stays 0 unless EffParticle maps render_mode "horizon" to 4 or "vertical" to 5. A
			/// positive stretch forces it to 3.
			/// </summary>
			public int modeRender { get; protected set; }

			public bool rndAngle { get; protected set; }

			public float speed { get; protected set; }

			public float stretch { get; protected set; }

			public int tile_cycle { get; protected set; }

			public int tile_x { get; protected set; }

			public int tile_y { get; protected set; }

			public bool use_mesh_pos { get; protected set; }

			public GVector3 velocity { get; protected set; }

			public float velocity_angle { get; protected set; }

			public float angleEnd { get; protected set; }

			public float angleStart { get; protected set; }

			public float inner { get; protected set; }

			public float trace_sec { get; protected set; }

			/// <summary>
			/// EffLine stores the reciprocal of the attribute here, and so does small_radian.
			/// </summary>
			public float big_radian { get; protected set; }

			public float sec_tile_change { get; protected set; }

			public float small_radian { get; protected set; }

			public float end_radius { get; protected set; }

			public float width { get; protected set; }

			public bool width_end_zero { get; protected set; }

			public bool auto_euler { get; protected set; }

			public string tar_end { get; protected set; }

			public string tar_end_extra { get; protected set; }

			public string tar_start_extra { get; protected set; }

			/// <summary>
			/// Builds the object in three layers. It assigns defaults first, then copies attributes
			/// from an overridden virtual element, then copies the element's own attributes. A
			/// layer only replaces the values whose attributes it actually contains.
			/// </summary>
			public EffObj(JDREffectTemplate ownerTo, XmlElement elt)
			{
				owner = ownerTo;
				// Active, both shadow flags and free start true. Every other bool keeps the
				// default false.
				active = (castShadow = (recvShadow = (free = true)));
				texOffset = (align = (euler = (pos = (tiling = (velocity = GVector3.zero)))));
				size = (texScale = GVector3.one);
				// Every string starts empty rather than null. Later code relies on this when it
				// calls parent.StartsWith and name.Length on objects that never set them.
				name = (extern_eff = (parent = (render = (tex_name = (y_name = (col_name = (mesh = (end_parent = (tar_end = (tar_end_extra = (tar_start_extra = string.Empty)))))))))));
				// Mid-grey at half alpha until the color attributes override it.
				col = new GVector4(0.5f, 0.5f, 0.5f, 0.5f);
				tile_y = (tile_x = 1);
				amount = 1;
				damping = 1f;
				tile_cycle = 1;
				life = 5f;
				speed = 4f;
				angleEnd = 90f;
				angleStart = -90f;
				inner = 0.5f;
				trace_sec = 1f;
				big_radian = 0.3f;
				small_radian = 1f;
				end_radius = 1f;
				width = 1f;
				// _InheritFrom must run before _ReadFrom so the element's own attributes overwrite
				// the virtual ones. Both calls reach the virtual _ReadFrom, so a subclass reads
				// its extra attributes from the virtual element as well.
				this._InheritFrom(elt);
				this._ReadFrom(elt);
			}

			/// <summary>
			/// Spawns a runtime child for this object. It fetches an EffectChild from the world
			/// perception's view, pool-initialises it with the child controller and a view created
			/// from this object's name, binds it to the given effect and this template object, and
			/// joins it to the world. The parameter hides the owner property, so here owner means
			/// the JDREffect, not the template. The method returns true every time.
			/// </summary>
			public bool CreateChild(JDREffect owner)
			{
				WorldPerception worldPerception = owner.Controllor.Perception as WorldPerception;
				EffectChild effectChild = worldPerception.View.GetEffectChild();
				effectChild.PoolInit(new object[]
				{
					worldPerception.EffectChildController,
					worldPerception.View.CreateEffectChildView(this.name)
				});
				effectChild.Init(owner, this);
				worldPerception.JoinElement(effectChild);
				return true;
			}

			/// <summary>
			/// Resolves a named float from the template's Float_ entries. An empty name or an
			/// unknown key yields 0 instead of an error.
			/// </summary>
			public float GetFloat(string val_name)
			{
				string text = val_name;
				bool isEmptyName = text.Length == 0;
				float result;
				if (isEmptyName)
				{
					result = 0f;
				}
				else
				{
					float result2 = 0f;
					// dicFloat keys were lowercased when they were stored, so a name containing
					// capitals finds no entry and gives 0.
					bool foundFloat = this.owner.dicFloat.TryGetValue(text, out result2);
					if (foundFloat)
					{
						result = result2;
					}
					else
					{
						result = 0f;
					}
				}
				return result;
			}

			/// <summary>
			/// Copies the attributes of the Virtual_ element named by "override". The lookup is
			/// case-insensitive. The virtual must come earlier in the document, because dicVirtual
			/// is filled while the children are walked in order. A missing virtual is only logged,
			/// and the object keeps its defaults.
			/// </summary>
			protected void _InheritFrom(XmlElement elt)
			{
				bool hasOverride = elt.HasAttribute("override");
				if (hasOverride)
				{
					XmlElement xmlElement;
					bool foundVirtual = this.owner.dicVirtual.TryGetValue(elt.GetAttribute("override").ToLower(), out xmlElement);
					if (foundVirtual)
					{
						this._ReadFrom(xmlElement);
					}
					else
					{
						JDRDebug.LogError("can not found virtual effect '" + elt.GetAttribute("override") + "'");
					}
				}
			}

			/// <summary>
			/// Applies each attribute that elt contains; absent attributes keep their current
			/// values. bool.Parse, int.Parse and float.Parse throw on malformed text, and that
			/// aborts the whole template construction.
			/// </summary>
			protected virtual void _ReadFrom(XmlElement elt)
			{
				// The name is reassigned even when the attribute is absent, because GetAttribute
				// then returns an empty string. So after an override the element's own name wins.
				// default_ani_target follows the most recently read object, and animations without
				// a target use it.
				this.name = elt.GetAttribute("name");
				this.owner.default_ani_target = this.name;
				bool hasActive = elt.HasAttribute("active");
				if (hasActive)
				{
					this.active = bool.Parse(elt.GetAttribute("active"));
				}
				bool hasSpecial = elt.HasAttribute("special");
				if (hasSpecial)
				{
					this.special = bool.Parse(elt.GetAttribute("special"));
				}
				bool hasFromGr = elt.HasAttribute("from_gr");
				if (hasFromGr)
				{
					this.from_gr = bool.Parse(elt.GetAttribute("from_gr"));
				}
				bool hasStaticAngle = elt.HasAttribute("static_angle");
				if (hasStaticAngle)
				{
					this.static_angle = bool.Parse(elt.GetAttribute("static_angle"));
				}
				bool hasDistortion = elt.HasAttribute("distortion");
				if (hasDistortion)
				{
					this.distortion = bool.Parse(elt.GetAttribute("distortion"));
				}
				bool hasRender = elt.HasAttribute("render");
				if (hasRender)
				{
					this.render = elt.GetAttribute("render");
				}
				bool hasQueue = elt.HasAttribute("queue");
				if (hasQueue)
				{
					this.queue = int.Parse(elt.GetAttribute("queue"));
				}
				bool hasExtern = elt.HasAttribute("extern");
				if (hasExtern)
				{
					this.extern_eff = elt.GetAttribute("extern");
				}
				bool hasTex = elt.HasAttribute("tex");
				if (hasTex)
				{
					this.tex_name = elt.GetAttribute("tex");
				}
				bool hasTexRandom = elt.HasAttribute("tex_random");
				if (hasTexRandom)
				{
					this.tex_random = int.Parse(elt.GetAttribute("tex_random"));
				}
				bool hasTiling = elt.HasAttribute("tiling");
				if (hasTiling)
				{
					this.tiling = GTool.ReadStrVec3(elt.GetAttribute("tiling"));
					// All three components must be non-zero even though z is not used below; if
					// any is zero, texScale and texOffset keep their earlier values.
					bool hasZeroTiling = this.tiling.x == 0f || this.tiling.y == 0f || this.tiling.z == 0f;
					if (hasZeroTiling)
					{
						JDRDebug.LogError("Tiling element can not be zero");
					}
					else
					{
						// The scale is the reciprocal of the tile counts. The offset moves to the
						// top tile: tiling (4,2,1) gives texScale (0.25,0.5,0) and texOffset
						// (0,0.5,0).
						this.texScale = new GVector3(1f / this.tiling.x, 1f / this.tiling.y, 0f);
						this.texOffset = new GVector3(0f, 1f - this.texScale.y, 0f);
					}
					// Only the presence of random_tiling matters, and only together with tiling.
					// Its value is never read.
					bool hasRandomTiling = elt.HasAttribute("random_tiling");
					if (hasRandomTiling)
					{
						this.random_tiling = true;
					}
				}
				else
				{
					// tex_scale and tex_offset are considered only when tiling is absent, so
					// tiling takes precedence.
					bool hasTexScale = elt.HasAttribute("tex_scale");
					if (hasTexScale)
					{
						this.texScale = GTool.ReadStrVec3(elt.GetAttribute("tex_scale"));
					}
					bool hasTexOffset = elt.HasAttribute("tex_offset");
					if (hasTexOffset)
					{
						this.texOffset = GTool.ReadStrVec3(elt.GetAttribute("tex_offset"));
					}
				}
				bool hasTimeOffset = elt.HasAttribute("time_offset");
				if (hasTimeOffset)
				{
					this.timeOffset = float.Parse(elt.GetAttribute("time_offset"));
				}
				bool hasParent = elt.HasAttribute("parent");
				if (hasParent)
				{
					this.parent = elt.GetAttribute("parent");
				}
				bool hasDelayedRemove = elt.HasAttribute("delayed_remove");
				if (hasDelayedRemove)
				{
					this.delayed_remove = float.Parse(elt.GetAttribute("delayed_remove"));
				}
				bool hasX = elt.HasAttribute("x");
				if (hasX)
				{
					// The components of pos are assigned one at a time, so x, y and z can each be
					// given alone, and components that are absent keep their earlier values.
					GVector3 vector = this.pos;
					vector.x = float.Parse(elt.GetAttribute("x"));
					this.pos = vector;
				}
				bool hasY = elt.HasAttribute("y");
				if (hasY)
				{
					// y has three forms: "unit_top", a "float_" reference, or a plain number.
					bool isUnitTop = elt.GetAttribute("y") == "unit_top";
					if (isUnitTop)
					{
						this.y_use_unit_top = true;
					}
					else
					{
						// Contains matches anywhere, but Substring(6) drops exactly the first six
						// characters, so the reference must begin with "float_": "float_lift"
						// yields "lift".
						bool isFloatRef = elt.GetAttribute("y").Contains("float_");
						if (isFloatRef)
						{
							this.y_name = elt.GetAttribute("y").Substring(6);
						}
						else
						{
							GVector3 vector = this.pos;
							vector.y = float.Parse(elt.GetAttribute("y"));
							this.pos = vector;
						}
					}
				}
				bool hasZ = elt.HasAttribute("z");
				if (hasZ)
				{
					GVector3 vector = this.pos;
					vector.z = float.Parse(elt.GetAttribute("z"));
					this.pos = vector;
				}
				// Only the presence of global_size matters; its value is ignored.
				bool hasGlobalSize = elt.HasAttribute("global_size");
				if (hasGlobalSize)
				{
					this.global_size = true;
				}
				// A uniform size wins over size_x/size_y/size_z: size="2" gives (2,2,2), and the
				// per-axis attributes are then ignored.
				bool hasSize = elt.HasAttribute("size");
				if (hasSize)
				{
					float uniformSize = float.Parse(elt.GetAttribute("size"));
					GVector3 vector = this.size;
					vector.x = uniformSize;
					vector.y = uniformSize;
					vector.z = uniformSize;
					this.size = vector;
				}
				else
				{
					bool hasSizeX = elt.HasAttribute("size_x");
					if (hasSizeX)
					{
						GVector3 vector = this.size;
						vector.x = float.Parse(elt.GetAttribute("size_x"));
						this.size = vector;
					}
					bool hasSizeY = elt.HasAttribute("size_y");
					if (hasSizeY)
					{
						GVector3 vector = this.size;
						vector.y = float.Parse(elt.GetAttribute("size_y"));
						this.size = vector;
					}
					bool hasSizeZ = elt.HasAttribute("size_z");
					if (hasSizeZ)
					{
						GVector3 vector = this.size;
						vector.z = float.Parse(elt.GetAttribute("size_z"));
						this.size = vector;
					}
				}
				// rot_angle takes precedence over euler. Any axis component that is absent counts
				// as 0, and euler is read only when rot_angle is missing.
				bool hasRotAngle = elt.HasAttribute("rot_angle");
				if (hasRotAngle)
				{
					float rotAngle = float.Parse(elt.GetAttribute("rot_angle"));
					GVector3 v = GVector3.zero;
					bool hasRotAxisX = elt.HasAttribute("rot_axis_x");
					if (hasRotAxisX)
					{
						v.x = float.Parse(elt.GetAttribute("rot_axis_x"));
					}
					bool hasRotAxisY = elt.HasAttribute("rot_axis_y");
					if (hasRotAxisY)
					{
						v.y = float.Parse(elt.GetAttribute("rot_axis_y"));
					}
					bool hasRotAxisZ = elt.HasAttribute("rot_axis_z");
					if (hasRotAxisZ)
					{
						v.z = float.Parse(elt.GetAttribute("rot_axis_z"));
					}
					// With rot_angle, euler holds the Euler angles (z, then x, then y, as
					// GQuaternion.Euler applies them) of rot_angle degrees about the normalized axis.
					v.Normalize();
					GQuaternion q = GQuaternion.AxisAngle(rotAngle, v);
					this.euler = new GVector3(Mathf.Asin(Mathf.Clamp(2f * (q.w * q.x - q.y * q.z), -1f, 1f)) * Mathf.Rad2Deg,
						(float)System.Math.Atan2(2f * (q.w * q.y + q.x * q.z), 1f - 2f * (q.x * q.x + q.y * q.y)) * Mathf.Rad2Deg,
						(float)System.Math.Atan2(2f * (q.w * q.z + q.x * q.y), 1f - 2f * (q.x * q.x + q.z * q.z)) * Mathf.Rad2Deg);
				}
				else
				{
					bool hasEuler = elt.HasAttribute("euler");
					if (hasEuler)
					{
						this.euler = GTool.ReadStrVec3(elt.GetAttribute("euler"));
					}
				}
				// A named color wins over numeric RGB. It is lowercased to match the lowercased
				// dicColor keys. color="0.8" sets R, G and B to 0.8 and leaves alpha alone.
				bool hasColName = elt.HasAttribute("col_name");
				if (hasColName)
				{
					this.col_name = elt.GetAttribute("col_name").ToLower();
				}
				else
				{
					bool hasColor = elt.HasAttribute("color");
					if (hasColor)
					{
						float greyValue = float.Parse(elt.GetAttribute("color"));
						GVector4 color = this.col;
						color.x = greyValue;
						color.y = greyValue;
						color.z = greyValue;
						this.col = color;
					}
					else
					{
						bool hasColorR = elt.HasAttribute("color_r");
						if (hasColorR)
						{
							GVector4 color = this.col;
							color.x = float.Parse(elt.GetAttribute("color_r"));
							this.col = color;
						}
						bool hasColorG = elt.HasAttribute("color_g");
						if (hasColorG)
						{
							GVector4 color = this.col;
							color.y = float.Parse(elt.GetAttribute("color_g"));
							this.col = color;
						}
						bool hasColorB = elt.HasAttribute("color_b");
						if (hasColorB)
						{
							GVector4 color = this.col;
							color.z = float.Parse(elt.GetAttribute("color_b"));
							this.col = color;
						}
					}
				}
				// Alpha is applied whichever way the RGB was chosen, including with col_name.
				bool hasColorA = elt.HasAttribute("color_a");
				if (hasColorA)
				{
					GVector4 color = this.col;
					color.w = float.Parse(elt.GetAttribute("color_a"));
					this.col = color;
				}
				// Runs after all attributes are read, so a parent inherited from a virtual element
				// counts as well.
				bool isUnitRef = this.parent.StartsWith("UnitRef");
				if (isUnitRef)
				{
					this.ref_unit = true;
				}
				this.set_pos_on_active = (!this.active && this.parent.StartsWith("UnitRef"));
				// Registers positive offsets by lowercased object name so that animations
				// targeting this object shift their keys. The first registration of a name wins,
				// which keeps the value read from a virtual element over the element's own when
				// they differ. Only animations that appear after this object in the document can
				// see the entry.
				bool registersTimeOffset = this.name.Length > 0 && this.timeOffset > 0f;
				if (registersTimeOffset)
				{
					string key = this.name.ToLower();
					bool isNewTimeOffsetKey = !this.owner.dicTimeOffset.ContainsKey(key);
					if (isNewTimeOffsetKey)
					{
						this.owner.dicTimeOffset.Add(key, this.timeOffset);
					}
				}
			}
		}

		/// <summary>
		/// A plane object that adds align_x/align_y to the base attributes.
		/// </summary>
		public class EffPlane : JDREffectTemplate.EffObj
		{
			public EffPlane(JDREffectTemplate ownerTo, XmlElement elt) : base(ownerTo, elt)
			{
			}

			protected override void _ReadFrom(XmlElement elt)
			{
				base._ReadFrom(elt);
				bool hasAlignX = elt.HasAttribute("align_x");
				if (hasAlignX)
				{
					GVector3 vector = this.align;
					vector.x = float.Parse(elt.GetAttribute("align_x"));
					// The stored value is half of the attribute value.
					vector.x *= 0.5f;
					this.align = vector;
				}
				bool hasAlignY = elt.HasAttribute("align_y");
				if (hasAlignY)
				{
					GVector3 newAlign = this.align;
					newAlign.y = float.Parse(elt.GetAttribute("align_y"));
					newAlign.y *= 0.5f;
					this.align = newAlign;
				}
			}
		}

		/// <summary>
		/// A mesh object. The shadow flags default to true, and only explicit attributes change
		/// them.
		/// </summary>
		public class EffMesh : JDREffectTemplate.EffObj
		{
			public EffMesh(JDREffectTemplate ownerTo, XmlElement elt) : base(ownerTo, elt)
			{
			}

			protected override void _ReadFrom(XmlElement elt)
			{
				base._ReadFrom(elt);
				bool hasMesh = elt.HasAttribute("mesh");
				if (hasMesh)
				{
					this.mesh = elt.GetAttribute("mesh");
				}
				bool hasRecvShadow = elt.HasAttribute("recv_shadow");
				if (hasRecvShadow)
				{
					this.recvShadow = bool.Parse(elt.GetAttribute("recv_shadow"));
				}
				bool hasCastShadow = elt.HasAttribute("cast_shadow");
				if (hasCastShadow)
				{
					this.castShadow = bool.Parse(elt.GetAttribute("cast_shadow"));
				}
			}
		}

		/// <summary>
		/// A billboard object: the base attributes plus trace_dir and the same halved
		/// align_x/align_y as EffPlane.
		/// </summary>
		public class EffBill : JDREffectTemplate.EffObj
		{
			public EffBill(JDREffectTemplate ownerTo, XmlElement elt) : base(ownerTo, elt)
			{
			}

			protected override void _ReadFrom(XmlElement elt)
			{
				base._ReadFrom(elt);
				bool hasTraceDir = elt.HasAttribute("trace_dir");
				if (hasTraceDir)
				{
					this.trace_dir = bool.Parse(elt.GetAttribute("trace_dir"));
				}
				bool hasAlignX = elt.HasAttribute("align_x");
				if (hasAlignX)
				{
					GVector3 vector = this.align;
					vector.x = float.Parse(elt.GetAttribute("align_x"));
					vector.x *= 0.5f;
					this.align = vector;
				}
				bool hasAlignY = elt.HasAttribute("align_y");
				if (hasAlignY)
				{
					GVector3 newAlign = this.align;
					newAlign.y = float.Parse(elt.GetAttribute("align_y"));
					newAlign.y *= 0.5f;
					this.align = newAlign;
				}
			}
		}

		/// <summary>
		/// A particle emitter. The defaults come from the base constructor (amount 1, speed 4,
		/// damping 1, life 5, free true, 1x1 tiles, tile_cycle 1).
		/// </summary>
		public class EffParticle : JDREffectTemplate.EffObj
		{
			public EffParticle(JDREffectTemplate ownerTo, XmlElement elt) : base(ownerTo, elt)
			{
			}

			protected override void _ReadFrom(XmlElement elt)
			{
				base._ReadFrom(elt);
				bool hasAmount = elt.HasAttribute("amount");
				if (hasAmount)
				{
					this.amount = int.Parse(elt.GetAttribute("amount"));
				}
				bool hasDuration = elt.HasAttribute("duration");
				// duration keeps the base default of 0 when the attribute is absent.
				if (hasDuration)
				{
					this.duration = float.Parse(elt.GetAttribute("duration"));
				}
				bool hasDurationChaos = elt.HasAttribute("duration_chaos");
				if (hasDurationChaos)
				{
					this.duration_chaos = bool.Parse(elt.GetAttribute("duration_chaos"));
				}
				bool hasGrow = elt.HasAttribute("grow");
				if (hasGrow)
				{
					this.grow = float.Parse(elt.GetAttribute("grow"));
				}
				bool hasSpeed = elt.HasAttribute("speed");
				if (hasSpeed)
				{
					this.speed = float.Parse(elt.GetAttribute("speed"));
				}
				bool hasDamping = elt.HasAttribute("damping");
				if (hasDamping)
				{
					this.damping = float.Parse(elt.GetAttribute("damping"));
				}
				bool hasLife = elt.HasAttribute("life");
				if (hasLife)
				{
					this.life = float.Parse(elt.GetAttribute("life"));
				}
				bool hasRange = elt.HasAttribute("range");
				if (hasRange)
				{
					this.emitRange = float.Parse(elt.GetAttribute("range"));
				}
				bool hasFadeout = elt.HasAttribute("fadeout");
				if (hasFadeout)
				{
					this.fadeout = float.Parse(elt.GetAttribute("fadeout"));
				}
				bool hasStretch = elt.HasAttribute("stretch");
				if (hasStretch)
				{
					this.stretch = float.Parse(elt.GetAttribute("stretch"));
				}
				bool hasVelocityX = elt.HasAttribute("velocity_x");
				if (hasVelocityX)
				{
					GVector3 vector = this.velocity;
					vector.x = float.Parse(elt.GetAttribute("velocity_x"));
					this.velocity = vector;
				}
				bool hasVelocityY = elt.HasAttribute("velocity_y");
				if (hasVelocityY)
				{
					GVector3 vector = this.velocity;
					vector.y = float.Parse(elt.GetAttribute("velocity_y"));
					this.velocity = vector;
				}
				bool hasVelocityZ = elt.HasAttribute("velocity_z");
				if (hasVelocityZ)
				{
					GVector3 vector = this.velocity;
					vector.z = float.Parse(elt.GetAttribute("velocity_z"));
					this.velocity = vector;
				}
				bool hasVelocityAngle = elt.HasAttribute("velocity_angle");
				if (hasVelocityAngle)
				{
					this.velocity_angle = float.Parse(elt.GetAttribute("velocity_angle"));
				}
				bool hasEndParent = elt.HasAttribute("end_parent");
				if (hasEndParent)
				{
					this.end_parent = elt.GetAttribute("end_parent");
				}
				bool hasFree = elt.HasAttribute("free");
				if (hasFree)
				{
					this.free = bool.Parse(elt.GetAttribute("free"));
				}
				bool hasTileX = elt.HasAttribute("tile_x");
				if (hasTileX)
				{
					this.tile_x = int.Parse(elt.GetAttribute("tile_x"));
				}
				bool hasTileY = elt.HasAttribute("tile_y");
				if (hasTileY)
				{
					this.tile_y = int.Parse(elt.GetAttribute("tile_y"));
				}
				bool hasTileCycle = elt.HasAttribute("tile_cycle");
				if (hasTileCycle)
				{
					this.tile_cycle = int.Parse(elt.GetAttribute("tile_cycle"));
				}
				bool hasRndAngle = elt.HasAttribute("rndAngle");
				if (hasRndAngle)
				{
					this.rndAngle = bool.Parse(elt.GetAttribute("rndAngle"));
				}
				bool hasUseMeshPos = elt.HasAttribute("use_mesh_pos");
				if (hasUseMeshPos)
				{
					this.use_mesh_pos = bool.Parse(elt.GetAttribute("use_mesh_pos"));
				}
				bool hasMirror = elt.HasAttribute("mirror");
				if (hasMirror)
				{
					this.mirror = bool.Parse(elt.GetAttribute("mirror"));
				}
				bool hasRenderMode = elt.HasAttribute("render_mode");
				if (hasRenderMode)
				{
					// Any other render_mode value leaves modeRender unchanged.
					bool isHorizon = elt.GetAttribute("render_mode") == "horizon";
					if (isHorizon)
					{
						this.modeRender = 4;
					}
					else
					{
						bool isVertical = elt.GetAttribute("render_mode") == "vertical";
						if (isVertical)
						{
							this.modeRender = 5;
						}
					}
				}
				// This check runs last, so a positive stretch sets mode 3 whatever render_mode
				// said.
				bool isStretched = this.stretch > 0f;
				if (isStretched)
				{
					this.modeRender = 3;
				}
			}
		}

		/// <summary>
		/// A slash arc. Start and end angles are read in degrees and kept in radians, and inner has
		/// a lower limit.
		/// </summary>
		public class EffSlash : JDREffectTemplate.EffObj
		{
			public EffSlash(JDREffectTemplate ownerTo, XmlElement elt) : base(ownerTo, elt)
			{
			}

			protected override void _ReadFrom(XmlElement elt)
			{
				base._ReadFrom(elt);
				bool hasAngleStart = elt.HasAttribute("angleStart");
				if (hasAngleStart)
				{
					this.angleStart = float.Parse(elt.GetAttribute("angleStart"));
					// Degrees are converted to radians: 90 becomes about 1.5708. The constructor
					// defaults (-90 and 90) are stored unconverted when no attribute is given.
					this.angleStart = this.angleStart / 180f * 3.1415927f;
				}
				bool hasAngleEnd = elt.HasAttribute("angleEnd");
				if (hasAngleEnd)
				{
					this.angleEnd = float.Parse(elt.GetAttribute("angleEnd"));
					this.angleEnd = this.angleEnd / 180f * 3.1415927f;
				}
				bool hasInner = elt.HasAttribute("inner");
				if (hasInner)
				{
					this.inner = float.Parse(elt.GetAttribute("inner"));
				}
				// The check runs after reading, so inner values from a default, a virtual element
				// or the attribute are all raised to 0.1 when they are zero or negative.
				bool innerNotPositive = this.inner <= 0f;
				if (innerNotPositive)
				{
					this.inner = 0.1f;
				}
			}
		}

		/// <summary>
		/// A trail object. The only extra attribute is trace_sec, which defaults to 1 second.
		/// </summary>
		public class EffTrail : JDREffectTemplate.EffObj
		{
			public EffTrail(JDREffectTemplate ownerTo, XmlElement elt) : base(ownerTo, elt)
			{
			}

			protected override void _ReadFrom(XmlElement elt)
			{
				base._ReadFrom(elt);
				bool hasTraceSec = elt.HasAttribute("trace_sec");
				if (hasTraceSec)
				{
					this.trace_sec = float.Parse(elt.GetAttribute("trace_sec"));
				}
			}
		}

		/// <summary>
		/// A line object. It reads an end parent, two reciprocal radians, tile counts and
		/// sec_tile_change.
		/// </summary>
		public class EffLine : JDREffectTemplate.EffObj
		{
			public EffLine(JDREffectTemplate ownerTo, XmlElement elt) : base(ownerTo, elt)
			{
			}

			protected override void _ReadFrom(XmlElement elt)
			{
				base._ReadFrom(elt);
				// Assigned even when the attribute is absent, so it becomes empty and replaces any
				// value inherited from a virtual element.
				this.end_parent = elt.GetAttribute("end_parent");
				bool hasBigRadian = elt.HasAttribute("big_radian");
				if (hasBigRadian)
				{
					// The reciprocal is stored: big_radian="4" gives 0.25. Zero gives float
					// infinity rather than an exception.
					this.big_radian = 1f / float.Parse(elt.GetAttribute("big_radian"));
				}
				bool hasSmallRadian = elt.HasAttribute("small_radian");
				if (hasSmallRadian)
				{
					this.small_radian = 1f / float.Parse(elt.GetAttribute("small_radian"));
				}
				bool hasTileX = elt.HasAttribute("tile_x");
				if (hasTileX)
				{
					this.tile_x = int.Parse(elt.GetAttribute("tile_x"));
				}
				bool hasTileY = elt.HasAttribute("tile_y");
				if (hasTileY)
				{
					this.tile_y = int.Parse(elt.GetAttribute("tile_y"));
				}
				bool hasSecTileChange = elt.HasAttribute("sec_tile_change");
				if (hasSecTileChange)
				{
					this.sec_tile_change = float.Parse(elt.GetAttribute("sec_tile_change"));
				}
			}
		}

		/// <summary>
		/// A ring object. width defaults to 1 and end_radius to 1.
		/// </summary>
		public class EffRing : JDREffectTemplate.EffObj
		{
			public EffRing(JDREffectTemplate ownerTo, XmlElement elt) : base(ownerTo, elt)
			{
			}

			protected override void _ReadFrom(XmlElement elt)
			{
				base._ReadFrom(elt);
				bool hasTileX = elt.HasAttribute("tile_x");
				if (hasTileX)
				{
					this.tile_x = int.Parse(elt.GetAttribute("tile_x"));
				}
				bool hasTileY = elt.HasAttribute("tile_y");
				if (hasTileY)
				{
					this.tile_y = int.Parse(elt.GetAttribute("tile_y"));
				}
				bool hasSecTileChange = elt.HasAttribute("sec_tile_change");
				if (hasSecTileChange)
				{
					this.sec_tile_change = float.Parse(elt.GetAttribute("sec_tile_change"));
				}
				bool hasWidth = elt.HasAttribute("width");
				if (hasWidth)
				{
					this.width = float.Parse(elt.GetAttribute("width"));
				}
				bool hasWidthEndZero = elt.HasAttribute("width_end_zero");
				if (hasWidthEndZero)
				{
					// Only the presence of width_end_zero matters; its value is ignored.
					this.width_end_zero = true;
				}
				bool hasEndRadius = elt.HasAttribute("end_radius");
				if (hasEndRadius)
				{
					this.end_radius = float.Parse(elt.GetAttribute("end_radius"));
				}
			}
		}

		/// <summary>
		/// A curve object with an optional auto_euler flag and three target names.
		/// </summary>
		public class EffCurve : JDREffectTemplate.EffObj
		{
			public EffCurve(JDREffectTemplate ownerTo, XmlElement elt) : base(ownerTo, elt)
			{
			}

			protected override void _ReadFrom(XmlElement elt)
			{
				base._ReadFrom(elt);
				bool hasAutoEuler = elt.HasAttribute("auto_euler");
				if (hasAutoEuler)
				{
					this.auto_euler = bool.Parse(elt.GetAttribute("auto_euler"));
				}
				// These three attributes are read unconditionally, so each missing one becomes an
				// empty string, including over an inherited value. The start_extra attribute feeds
				// tar_start_extra.
				this.tar_start_extra = elt.GetAttribute("start_extra");
				this.tar_end = elt.GetAttribute("tar_end");
				this.tar_end_extra = elt.GetAttribute("tar_end_extra");
			}
		}

		/// <summary>
		/// One keyframe track parsed from an element whose name starts with "Ani". The rest of the
		/// name selects an Interpret entry. That entry decides the track type and which attributes
		/// each key element supplies as its values.
		/// </summary>
		public class EffAni
		{
			/// <summary>
			/// type is the track kind. values lists the attribute names read, in order, into each
			/// key's value array. cmds is not filled here.
			/// </summary>
			public struct Interpret
			{
				public AniType type;

				public List<string> cmds;

				public List<string> values;
			}

			/// <summary>
			/// Maps a lowercase name suffix such as "posx" to its Interpret entry.
			/// </summary>
			public Dictionary<string, JDREffectTemplate.EffAni.Interpret> dicInter { get; private set; }

			public bool added_time_offset { get; private set; }

			public bool after_trace { get; private set; }

			public bool endable { get; private set; }

			public string extra { get; private set; }

			public List<JDREventKey> listKey { get; private set; }

			public bool loop { get; private set; }

			/// <summary>
			/// Time from the first key to the last key, computed once parsing is complete.
			/// </summary>
			public float loopLength { get; private set; }

			public string target { get; private set; }

			public string default_name { get; private set; }

			public string eff_name_to_load { get; private set; }

			public AniType type { get; private set; }

			public string option { get; private set; }

			/// <summary>
			/// Sets the defaults (Pos type, endable, empty strings, no keys), builds the name
			/// table, and then reads the override and the element when one is given.
			/// </summary>
			public EffAni(XmlElement elt, JDREffectTemplate template)
			{
				this.endable = true;
				this.type = AniType.Pos;
				this.target = (this.extra = string.Empty);
				this.default_name = string.Empty;
				this.option = string.Empty;
				this.eff_name_to_load = string.Empty;
				this.listKey = new List<JDREventKey>();
				this.loopLength = 0f;
				// dicInter is null for each new instance, so the table is built for every EffAni.
				bool needsInterpretTable = this.dicInter == null;
				if (needsInterpretTable)
				{
					this.dicInter = new Dictionary<string, JDREffectTemplate.EffAni.Interpret>();
					JDREffectTemplate.EffAni.Interpret value = default(JDREffectTemplate.EffAni.Interpret);
					value.type = AniType.Pos;
					value.values = new List<string>();
					value.values.Add("x");
					value.values.Add("y");
					value.values.Add("z");
					this.dicInter.Add("pos", value);
					JDREffectTemplate.EffAni.Interpret value2 = default(JDREffectTemplate.EffAni.Interpret);
					value2.type = AniType.PosX;
					value2.values = new List<string>();
					value2.values.Add("x");
					this.dicInter.Add("posx", value2);
					JDREffectTemplate.EffAni.Interpret value3 = default(JDREffectTemplate.EffAni.Interpret);
					value3.type = AniType.PosY;
					value3.values = new List<string>();
					value3.values.Add("y");
					this.dicInter.Add("posy", value3);
					JDREffectTemplate.EffAni.Interpret value4 = default(JDREffectTemplate.EffAni.Interpret);
					value4.type = AniType.PosZ;
					value4.values = new List<string>();
					value4.values.Add("z");
					this.dicInter.Add("posz", value4);
					JDREffectTemplate.EffAni.Interpret value5 = default(JDREffectTemplate.EffAni.Interpret);
					value5.type = AniType.Scale;
					value5.values = new List<string>();
					value5.values.Add("x");
					value5.values.Add("y");
					value5.values.Add("z");
					this.dicInter.Add("scale", value5);
					JDREffectTemplate.EffAni.Interpret value6 = default(JDREffectTemplate.EffAni.Interpret);
					value6.type = AniType.ScaleX;
					value6.values = new List<string>();
					value6.values.Add("x");
					this.dicInter.Add("scalex", value6);
					JDREffectTemplate.EffAni.Interpret value7 = default(JDREffectTemplate.EffAni.Interpret);
					value7.type = AniType.ScaleY;
					value7.values = new List<string>();
					value7.values.Add("y");
					this.dicInter.Add("scaley", value7);
					JDREffectTemplate.EffAni.Interpret value8 = default(JDREffectTemplate.EffAni.Interpret);
					value8.type = AniType.ScaleZ;
					value8.values = new List<string>();
					value8.values.Add("z");
					this.dicInter.Add("scalez", value8);
					JDREffectTemplate.EffAni.Interpret value9 = default(JDREffectTemplate.EffAni.Interpret);
					value9.type = AniType.Rot;
					value9.values = new List<string>();
					value9.values.Add("x");
					value9.values.Add("y");
					value9.values.Add("z");
					value9.values.Add("angle");
					this.dicInter.Add("rot", value9);
					JDREffectTemplate.EffAni.Interpret value10 = default(JDREffectTemplate.EffAni.Interpret);
					value10.type = AniType.Euler;
					value10.values = new List<string>();
					value10.values.Add("x");
					value10.values.Add("y");
					value10.values.Add("z");
					this.dicInter.Add("euler", value10);
					JDREffectTemplate.EffAni.Interpret value11 = default(JDREffectTemplate.EffAni.Interpret);
					value11.type = AniType.Rate;
					value11.values = new List<string>();
					value11.values.Add("rate");
					this.dicInter.Add("rate", value11);
					JDREffectTemplate.EffAni.Interpret value12 = default(JDREffectTemplate.EffAni.Interpret);
					value12.type = AniType.Arrive;
					value12.values = new List<string>();
					value12.values.Add("rate");
					this.dicInter.Add("arrive", value12);
					JDREffectTemplate.EffAni.Interpret value13 = default(JDREffectTemplate.EffAni.Interpret);
					value13.type = AniType.Alpha;
					value13.values = new List<string>();
					value13.values.Add("a");
					this.dicInter.Add("alpha", value13);
					JDREffectTemplate.EffAni.Interpret value14 = default(JDREffectTemplate.EffAni.Interpret);
					value14.type = AniType.UV;
					value14.values = new List<string>();
					value14.values.Add("u");
					value14.values.Add("v");
					this.dicInter.Add("uv", value14);
					JDREffectTemplate.EffAni.Interpret value15 = default(JDREffectTemplate.EffAni.Interpret);
					value15.type = AniType.TexScale;
					value15.values = new List<string>();
					value15.values.Add("x");
					value15.values.Add("y");
					this.dicInter.Add("texscale", value15);
					JDREffectTemplate.EffAni.Interpret value16 = default(JDREffectTemplate.EffAni.Interpret);
					value16.type = AniType.TexOffset;
					value16.values = new List<string>();
					value16.values.Add("x");
					value16.values.Add("y");
					this.dicInter.Add("texoffset", value16);
					JDREffectTemplate.EffAni.Interpret value17 = default(JDREffectTemplate.EffAni.Interpret);
					value17.type = AniType.Active;
					value17.values = new List<string>();
					value17.values.Add("active");
					this.dicInter.Add("active", value17);
					JDREffectTemplate.EffAni.Interpret value18 = default(JDREffectTemplate.EffAni.Interpret);
					// The event entry has no values list; event keys get their data from the
					// JDREventKey(XmlElement) constructor instead.
					value18.type = AniType.Event;
					this.dicInter.Add("event", value18);
				}
				// With a null element the track keeps only its defaults and an empty key list.
				bool noElement = elt == null;
				if (!noElement)
				{
					this._InheritFrom(elt, template);
					this._ReadFrom(elt, template);
				}
			}

			/// <summary>
			/// Records the template name, then reads the overridden virtual element before the
			/// element itself. Keys from both are merged into one sorted listKey. Unlike EffObj, a
			/// missing virtual is skipped without any log.
			/// </summary>
			protected void _InheritFrom(XmlElement elt, JDREffectTemplate template)
			{
				this.eff_name_to_load = template.name;
				bool hasOverride = elt.HasAttribute("override");
				if (hasOverride)
				{
					XmlElement xmlElement;
					bool foundVirtual = template.dicVirtual.TryGetValue(elt.GetAttribute("override").ToLower(), out xmlElement);
					if (foundVirtual)
					{
						this._ReadFrom(xmlElement, template);
					}
				}
			}

			private void _ReadFrom(XmlElement elt, JDREffectTemplate template)
			{
				string name = elt.Name;
				// For a virtual element, the part after the first underscore is used:
				// "Virtual_AniAlpha" gives "AniAlpha", which maps to the alpha entry.
				bool isVirtual = elt.Name.IndexOf("Virtual_") > -1;
				if (isVirtual)
				{
					char[] separator = new char[]
					{
						'_'
					};
					string[] nameParts = elt.Name.Split(separator);
					name = nameParts[1];
				}
				JDREffectTemplate.EffAni.Interpret interpret;
				// Substring(3) drops the leading "Ani" and the lookup is lowercase: "AniScaleX"
				// finds "scalex". An unknown name logs an error and leaves type and keys
				// untouched.
				bool unknownAni = !this.dicInter.TryGetValue(name.Substring(3).ToLower(), out interpret);
				if (unknownAni)
				{
					JDRDebug.LogError("can not found ani name '" + elt.Name + "'");
				}
				else
				{
					this.type = interpret.type;
					XmlNodeList childNodes = elt.ChildNodes;
					float timeBase = 0f;
					// Each child is either an Option element that configures the track or one
					// keyframe.
					foreach (XmlElement xmlElement in childNodes)
					{
						bool isOption = xmlElement.Name == "Option";
						if (isOption)
						{
							bool hasTarget = xmlElement.HasAttribute("target");
							if (hasTarget)
							{
								this.target = xmlElement.GetAttribute("target");
							}
							bool hasExtra = xmlElement.HasAttribute("extra");
							if (hasExtra)
							{
								this.extra = xmlElement.GetAttribute("extra");
							}
							bool hasOption = xmlElement.HasAttribute("option");
							if (hasOption)
							{
								this.option = xmlElement.GetAttribute("option");
							}
							bool hasLoop = xmlElement.HasAttribute("loop");
							if (hasLoop)
							{
								// "endable" turns looping on and keeps endable true. "true" loops
								// and clears endable. "false" changes nothing. Any other text
								// makes bool.Parse throw.
								bool isEndable = xmlElement.GetAttribute("loop") == "endable";
								if (isEndable)
								{
									this.loop = true;
								}
								else
								{
									this.loop = bool.Parse(xmlElement.GetAttribute("loop"));
									bool isLooping = this.loop;
									if (isLooping)
									{
										this.endable = false;
									}
								}
							}
							bool hasAfterTrace = xmlElement.HasAttribute("after_trace");
							if (hasAfterTrace)
							{
								this.after_trace = bool.Parse(xmlElement.GetAttribute("after_trace"));
							}
						}
						else
						{
							JDREventKey jDREventKey = new JDREventKey();
							float keyTime = 0f;
							// A missing or unreadable time is logged, but the key is still kept,
							// at time 0, because TryParse writes 0 on failure.
							bool badTime = !float.TryParse(xmlElement.GetAttribute("time"), out keyTime);
							if (badTime)
							{
								JDRDebug.LogError("can not read ani time");
							}
							keyTime += timeBase;
							jDREventKey.SetTime(keyTime);
							jDREventKey.SetKey(xmlElement.GetAttribute("key"));
							// The alg names map to the Alg values. A missing or unrecognised alg
							// falls back to Lin.
							string attribute = xmlElement.GetAttribute("alg");
							bool isInc = attribute == "inc";
							if (isInc)
							{
								jDREventKey.SetAlg(Alg.Inc);
							}
							else
							{
								bool isDec = attribute == "dec";
								if (isDec)
								{
									jDREventKey.SetAlg(Alg.Dec);
								}
								else
								{
									bool isBnc = attribute == "bnc";
									if (isBnc)
									{
										jDREventKey.SetAlg(Alg.Bnc);
									}
									else
									{
										bool isSet = attribute == "set";
										if (isSet)
										{
											jDREventKey.SetAlg(Alg.Set);
										}
										else
										{
											bool isDex = attribute == "dex";
											if (isDex)
											{
												jDREventKey.SetAlg(Alg.Dex);
											}
											else
											{
												bool isDexA = attribute == "dexa";
												if (isDexA)
												{
													jDREventKey.SetAlg(Alg.DexA);
												}
												else
												{
													jDREventKey.SetAlg(Alg.Lin);
												}
											}
										}
									}
								}
							}
							// For event tracks, the key built above is thrown away and replaced by
							// one constructed from the element itself.
							bool isEvent = this.type == AniType.Event;
							if (isEvent)
							{
								jDREventKey = new JDREventKey(xmlElement);
							}
							else
							{
								// Reads one float for each attribute named by the Interpret entry,
								// in table order. For a rot key that is x, y, z, angle. Missing or
								// unparsable attributes become 0.
								int valueIndex = 0;
								jDREventKey.SetValues(new float[interpret.values.Count]);
								foreach (string text in interpret.values)
								{
									jDREventKey.values[valueIndex] = 0f;
									float.TryParse(xmlElement.GetAttribute(text), out jDREventKey.values[valueIndex]);
									valueIndex++;
								}
							}
							// Insertion keeps listKey sorted by time and stable. A new key goes
							// before the first key with a strictly later time, so equal times keep
							// document order: times 0, 1, 0.5 end up as 0, 0.5, 1.
							bool inserted = false;
							for (int i = 0; i < this.listKey.Count; i++)
							{
								bool keyNotLater = this.listKey[i].time <= jDREventKey.time;
								if (!keyNotLater)
								{
									this.listKey.Insert(i, jDREventKey);
									inserted = true;
									break;
								}
							}
							bool notInserted = !inserted;
							if (notInserted)
							{
								this.listKey.Add(jDREventKey);
							}
						}
					}
					// Without an explicit target, the track binds to the most recently read
					// object's name. That makes the document order of objects and animations
					// significant.
					bool noTarget = this.target.Length == 0;
					if (noTarget)
					{
						this.target = template.default_ani_target;
					}
					bool stillNoTarget = this.target.Length == 0;
					if (stillNoTarget)
					{
						JDRDebug.LogError("Can not found Animation Target Name");
					}
					this.default_name = template.default_ani_target;
					bool noDefaultName = this.default_name.Length == 0;
					if (noDefaultName)
					{
						JDRDebug.LogError("Can not found Animation Default Name");
					}
					// Looks up the time offset registered for the lowercased target. When none
					// exists, TryGetValue gives 0 and nothing shifts. An offset of 0.5 moves keys
					// at 0 and 1 to 0.5 and 1.5.
					float oldTimeBase = timeBase;
					template.dicTimeOffset.TryGetValue(this.target.ToLower(), out timeBase);
					float timeShift = timeBase - oldTimeBase;
					bool hasTimeShift = timeShift > 0f;
					if (hasTimeShift)
					{
						foreach (JDREventKey jDREventKey2 in this.listKey)
						{
							jDREventKey2.SetTime(jDREventKey2.time + timeShift);
						}
					}
					// Keys at 0.2, 1.0 and 1.5 give a loopLength of 1.3. This line indexes the key
					// list, so it needs at least one key.
					this.loopLength = this.listKey[this.listKey.Count - 1].time - this.listKey[0].time;
				}
			}
		}

		/// <summary>
		/// Named RGB colors from Color_ elements, keyed by lowercased suffix. Channels that are
		/// absent default to 1.
		/// </summary>
		private Dictionary<string, GVector3> dicColor = new Dictionary<string, GVector3>();

		/// <summary>
		/// Named floats from Float_ elements, keyed by lowercased suffix and read later through
		/// EffObj.GetFloat.
		/// </summary>
		private Dictionary<string, float> dicFloat = new Dictionary<string, float>();

		private int layer = 0;

		/// <summary>
		/// Time offsets registered by objects under their lowercased names, used to shift animation
		/// keys. Cleared once construction finishes.
		/// </summary>
		private Dictionary<string, float> dicTimeOffset = new Dictionary<string, float>();

		/// <summary>
		/// Virtual_ elements, keyed by lowercased suffix, that objects and animations can name in
		/// "override". Cleared once construction finishes.
		/// </summary>
		private Dictionary<string, XmlElement> dicVirtual = new Dictionary<string, XmlElement>();

		private string eff_name_to_load;

		/// <summary>
		/// The name of the most recently read object, assigned by EffObj._ReadFrom. Animations use
		/// it as their fallback target and as default_name.
		/// </summary>
		private string default_ani_target;

		public bool ignoreTimeScale { get; private set; }

		public bool consumeOne { get; private set; }

		public string name { get; private set; }

		public List<JDREffectTemplate.EffAni> listAni { get; private set; }

		public List<JDREffectTemplate.EffObj> listObj { get; private set; }

		/// <summary>
		/// Reads every top-level child in document order, so definitions must come before their
		/// users. Virtual elements must precede the objects and animations that override them.
		/// Objects must precede the animations that depend on their time offsets or on
		/// default_ani_target.
		/// </summary>
		public JDREffectTemplate(string nameSet, XmlDocument xmlEffect)
		{
			this.listAni = new List<JDREffectTemplate.EffAni>();
			this.listObj = new List<JDREffectTemplate.EffObj>();
			this.name = "unknown";
			// The template name is stored lowercased.
			this.name = nameSet.ToLower();
			this.eff_name_to_load = this.name;
			XmlDocument xmlDocument = xmlEffect;
			XmlElement documentElement = xmlDocument.DocumentElement;
			XmlNodeList childNodes = documentElement.ChildNodes;
			this.dicVirtual.Clear();
			this.dicTimeOffset.Clear();
			foreach (XmlNode xmlNode in childNodes)
			{
				// Comment nodes are skipped before any attribute access or cast.
				bool isComment = xmlNode.GetType() == typeof(XmlComment);
				if (!isComment)
				{
					// An element carrying a serverignore attribute is skipped entirely, whatever
					// the attribute's value.
					bool isServerIgnored = xmlNode.Attributes["serverignore"] != null;
					if (!isServerIgnored)
					{
						XmlElement xmlElement = (XmlElement)xmlNode;
						string text = xmlElement.Name;
						// IndexOf matches the marker anywhere in the name, but Substring(8)
						// assumes it is at the start: "Virtual_Spark" is stored as "spark". The
						// Color_ and Float_ branches below follow the same rule with six
						// characters.
						int prefixIndex = text.IndexOf("Virtual_");
						bool isVirtual = prefixIndex > -1;
						if (isVirtual)
						{
							text = text.Substring(8).ToLower();
							// A duplicate name is logged and the first definition is kept. The
							// Color_ and Float_ branches do the same.
							bool virtualExists = this.dicVirtual.ContainsKey(text);
							if (virtualExists)
							{
								JDRDebug.LogError("already exist virtual '" + text + "'");
							}
							else
							{
								this.dicVirtual.Add(text, xmlElement);
							}
						}
						else
						{
							prefixIndex = text.IndexOf("Color_");
							bool isColor = prefixIndex > -1;
							if (isColor)
							{
								text = text.Substring(6).ToLower();
								bool colorExists = this.dicColor.ContainsKey(text);
								if (colorExists)
								{
									JDRDebug.LogError("already exist color '" + text + "'");
								}
								else
								{
									GVector3 value = GVector3.one;
									bool hasR = xmlElement.HasAttribute("r");
									if (hasR)
									{
										value.x = float.Parse(xmlElement.GetAttribute("r"));
									}
									bool hasG = xmlElement.HasAttribute("g");
									if (hasG)
									{
										value.y = float.Parse(xmlElement.GetAttribute("g"));
									}
									bool hasB = xmlElement.HasAttribute("b");
									if (hasB)
									{
										value.z = float.Parse(xmlElement.GetAttribute("b"));
									}
									this.dicColor.Add(text, value);
								}
							}
							else
							{
								prefixIndex = text.IndexOf("Float_");
								bool isFloat = prefixIndex > -1;
								if (isFloat)
								{
									text = text.Substring(6).ToLower();
									bool floatExists = this.dicFloat.ContainsKey(text);
									if (floatExists)
									{
										JDRDebug.LogError("already exist float '" + text + "'");
									}
									else
									{
										// A Float_ element must carry a numeric value attribute; a
										// missing or malformed one makes float.Parse throw.
										this.dicFloat.Add(text, float.Parse(xmlElement.GetAttribute("value")));
									}
								}
								else
								{
									string elementName = text;
									string elementType = elementName;
									if (elementType != null)
									{
										// Template-wide flags. Each Option element can override
										// values set by an earlier one.
										if (elementType == "Option")
										{
											bool hasIgnoreTimeScale = xmlElement.HasAttribute("IgnoreTimeScale");
											if (hasIgnoreTimeScale)
											{
												this.ignoreTimeScale = bool.Parse(xmlElement.GetAttribute("IgnoreTimeScale"));
											}
											bool hasConsumeOne = xmlElement.HasAttribute("ConsumeOne");
											if (hasConsumeOne)
											{
												this.consumeOne = bool.Parse(xmlElement.GetAttribute("ConsumeOne"));
											}
											bool hasLayer = xmlElement.HasAttribute("Layer");
											if (hasLayer)
											{
												this.layer = int.Parse(xmlElement.GetAttribute("Layer"));
											}
											continue;
										}
										// Empty creates a plain EffObj with only the base
										// attributes, and each following name creates its matching
										// subclass.
										if (elementType == "Empty")
										{
											this.listObj.Add(new JDREffectTemplate.EffObj(this, xmlElement));
											continue;
										}
										if (elementType == "Plane")
										{
											this.listObj.Add(new JDREffectTemplate.EffPlane(this, xmlElement));
											continue;
										}
										if (elementType == "Billboard")
										{
											this.listObj.Add(new JDREffectTemplate.EffBill(this, xmlElement));
											continue;
										}
										if (elementType == "Particle")
										{
											this.listObj.Add(new JDREffectTemplate.EffParticle(this, xmlElement));
											continue;
										}
										if (elementType == "Trailer")
										{
											this.listObj.Add(new JDREffectTemplate.EffTrail(this, xmlElement));
											continue;
										}
										if (elementType == "Slash")
										{
											this.listObj.Add(new JDREffectTemplate.EffSlash(this, xmlElement));
											continue;
										}
										if (elementType == "Mesh")
										{
											this.listObj.Add(new JDREffectTemplate.EffMesh(this, xmlElement));
											continue;
										}
										if (elementType == "Line")
										{
											this.listObj.Add(new JDREffectTemplate.EffLine(this, xmlElement));
											continue;
										}
										if (elementType == "Ring")
										{
											this.listObj.Add(new JDREffectTemplate.EffRing(this, xmlElement));
											continue;
										}
										if (elementType == "Curve")
										{
											this.listObj.Add(new JDREffectTemplate.EffCurve(this, xmlElement));
											continue;
										}
									}
									// Only element names that begin with "Ani" become tracks; any
									// other unrecognised name is logged and skipped.
									bool isAni = xmlElement.Name.IndexOf("Ani") == 0;
									if (isAni)
									{
										JDREffectTemplate.EffAni effAni = new JDREffectTemplate.EffAni(xmlElement, this);
										// A track is kept only if it has at least two keys, or if
										// it is an Active or Event track, which can work with a
										// single key.
										bool keepAni = effAni.listKey.Count > 1 || effAni.type == AniType.Active || effAni.type == AniType.Event;
										if (keepAni)
										{
											this.listAni.Add(effAni);
										}
									}
									else
									{
										JDRDebug.LogError("Strange element '" + xmlElement.Name + "'");
									}
								}
							}
						}
					}
				}
			}
			// The construction-only tables are emptied, so overrides and time offsets cannot be
			// resolved after the constructor. dicColor and dicFloat stay for later lookups.
			this.dicVirtual.Clear();
			this.dicTimeOffset.Clear();
		}
	}
}
