using CoreMath;
using EngineCore;
using JDRModel;
using TalnoTec.IXRANOWorld.States;
using System.Collections.Generic;
using System.Xml;

namespace TalnoTec.IXRANOWorld.Elements
{
	public class JDREffectTemplate
	{
		public class EffObj
		{
			public JDREffectTemplate owner { get; protected set; }

			public XmlElement xmlEleOnEditor { get; protected set; }

			public bool active { get; protected set; }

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

			public bool ref_unit { get; protected set; }

			public string render { get; protected set; }

			public bool set_pos_on_active { get; protected set; }

			public GVector3 size { get; protected set; }

			public bool special { get; protected set; }

			public bool static_angle { get; protected set; }

			public string tex_name { get; protected set; }

			public int tex_random { get; protected set; }

			public GVector3 texOffset { get; protected set; }

			public GVector3 texScale { get; protected set; }

			public GVector3 tiling { get; protected set; }

			public float timeOffset { get; protected set; }

			public string y_name { get; protected set; }

			public bool y_use_unit_top { get; protected set; }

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

			public EffObj(JDREffectTemplate ownerTo, XmlElement elt)
			{
				owner = ownerTo;
				// These defaults are set before any XML is read; attributes from a virtual base or
				// from elt only overwrite them.
				active = (castShadow = (recvShadow = (free = true)));
				texOffset = (align = (euler = (pos = (tiling = (velocity = GVector3.zero)))));
				size = (texScale = GVector3.one);
				name = (extern_eff = (parent = (render = (tex_name = (y_name = (col_name = (mesh = (end_parent = (tar_end = (tar_end_extra = (tar_start_extra = string.Empty)))))))))));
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
				// The virtual base is read first and then elt itself, so elt's own attributes win.
				// Because _ReadFrom runs twice, name and default_ani_target end up as elt's own
				// name, and an empty name if elt has none.
				this._InheritFrom(elt);
				this._ReadFrom(elt);
			}

			/// <summary>
			/// Takes a pooled child from the view, sets it up with this template, and adds it to
			/// the world perception; it always returns true.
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
			/// Returns 0 both for an empty name and for a name that is not found, so a missing
			/// Float_ cannot be told apart from a real zero. Lookups use the name as given, while
			/// stored keys are lowercase.
			/// </summary>
			public float GetFloat(string val_name)
			{
				string text = val_name;
				bool flag = text.Length == 0;
				float result;
				if (flag)
				{
					result = 0f;
				}
				else
				{
					float result2 = 0f;
					bool flag2 = this.owner.dicFloat.TryGetValue(text, out result2);
					if (flag2)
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

			protected void _InheritFrom(XmlElement elt)
			{
				bool flag = elt.HasAttribute("override");
				if (flag)
				{
					XmlElement xmlElement;
					// Override names are matched in lowercase, as the template stores virtual keys
					// in lowercase.
					bool flag2 = this.owner.dicVirtual.TryGetValue(elt.GetAttribute("override").ToLower(), out xmlElement);
					if (flag2)
					{
						this._ReadFrom(xmlElement);
					}
					else
					{
						JDRDebug.LogError("can not found virtual effect '" + elt.GetAttribute("override") + "'");
					}
				}
			}

			protected virtual void _ReadFrom(XmlElement elt)
			{
				this.name = elt.GetAttribute("name");
				// Every object read overwrites this, so animations without their own target bind
				// to the object read most recently before them.
				this.owner.default_ani_target = this.name;
				bool flag = elt.HasAttribute("active");
				if (flag)
				{
					this.active = bool.Parse(elt.GetAttribute("active"));
				}
				bool flag2 = elt.HasAttribute("special");
				if (flag2)
				{
					this.special = bool.Parse(elt.GetAttribute("special"));
				}
				bool flag3 = elt.HasAttribute("from_gr");
				if (flag3)
				{
					this.from_gr = bool.Parse(elt.GetAttribute("from_gr"));
				}
				bool flag4 = elt.HasAttribute("static_angle");
				if (flag4)
				{
					this.static_angle = bool.Parse(elt.GetAttribute("static_angle"));
				}
				bool flag5 = elt.HasAttribute("distortion");
				if (flag5)
				{
					this.distortion = bool.Parse(elt.GetAttribute("distortion"));
				}
				bool flag6 = elt.HasAttribute("render");
				if (flag6)
				{
					this.render = elt.GetAttribute("render");
				}
				bool flag7 = elt.HasAttribute("queue");
				if (flag7)
				{
					this.queue = int.Parse(elt.GetAttribute("queue"));
				}
				bool flag8 = elt.HasAttribute("extern");
				if (flag8)
				{
					this.extern_eff = elt.GetAttribute("extern");
				}
				bool flag9 = elt.HasAttribute("tex");
				if (flag9)
				{
					this.tex_name = elt.GetAttribute("tex");
				}
				bool flag10 = elt.HasAttribute("tex_random");
				if (flag10)
				{
					this.tex_random = int.Parse(elt.GetAttribute("tex_random"));
				}
				bool flag11 = elt.HasAttribute("tiling");
				if (flag11)
				{
					this.tiling = GTool.ReadStrVec3(elt.GetAttribute("tiling"));
					// A zero component only logs an error, and texScale and texOffset keep their
					// earlier values. Otherwise, for example, tiling 4,2 gives texScale 0.25,0.5
					// and texOffset 0,0.5, which selects the top row of tiles.
					bool flag12 = this.tiling.x == 0f || this.tiling.y == 0f || this.tiling.z == 0f;
					if (flag12)
					{
						JDRDebug.LogError("Tiling element can not be zero");
					}
					else
					{
						this.texScale = new GVector3(1f / this.tiling.x, 1f / this.tiling.y, 0f);
						this.texOffset = new GVector3(0f, 1f - this.texScale.y, 0f);
					}
					// Only the presence of random_tiling counts; its value is ignored. It is read
					// only together with tiling.
					bool flag13 = elt.HasAttribute("random_tiling");
					if (flag13)
					{
						this.random_tiling = true;
					}
				}
				else
				{
					// tex_scale and tex_offset are ignored whenever tiling is given.
					bool flag14 = elt.HasAttribute("tex_scale");
					if (flag14)
					{
						this.texScale = GTool.ReadStrVec3(elt.GetAttribute("tex_scale"));
					}
					bool flag15 = elt.HasAttribute("tex_offset");
					if (flag15)
					{
						this.texOffset = GTool.ReadStrVec3(elt.GetAttribute("tex_offset"));
					}
				}
				bool flag16 = elt.HasAttribute("time_offset");
				if (flag16)
				{
					this.timeOffset = float.Parse(elt.GetAttribute("time_offset"));
				}
				bool flag17 = elt.HasAttribute("parent");
				if (flag17)
				{
					this.parent = elt.GetAttribute("parent");
				}
				bool flag18 = elt.HasAttribute("delayed_remove");
				if (flag18)
				{
					this.delayed_remove = float.Parse(elt.GetAttribute("delayed_remove"));
				}
				bool flag19 = elt.HasAttribute("x");
				if (flag19)
				{
					GVector3 vector = this.pos;
					vector.x = float.Parse(elt.GetAttribute("x"));
					this.pos = vector;
				}
				bool flag20 = elt.HasAttribute("y");
				if (flag20)
				{
					// y accepts three forms: "unit_top" as a flag, "float_<name>" as a reference
					// to a named float, and a plain number. A y_name such as "float_speed" keeps
					// "speed" and leaves pos.y unchanged.
					bool flag21 = elt.GetAttribute("y") == "unit_top";
					if (flag21)
					{
						this.y_use_unit_top = true;
					}
					else
					{
						bool flag22 = elt.GetAttribute("y").Contains("float_");
						if (flag22)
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
				bool flag23 = elt.HasAttribute("z");
				if (flag23)
				{
					GVector3 vector = this.pos;
					vector.z = float.Parse(elt.GetAttribute("z"));
					this.pos = vector;
				}
				bool flag24 = elt.HasAttribute("global_size");
				if (flag24)
				{
					this.global_size = true;
				}
				// A single size sets all three axes and takes precedence over size_x, size_y and
				// size_z.
				bool flag25 = elt.HasAttribute("size");
				if (flag25)
				{
					float num = float.Parse(elt.GetAttribute("size"));
					GVector3 vector = this.size;
					vector.x = num;
					vector.y = num;
					vector.z = num;
					this.size = vector;
				}
				else
				{
					bool flag26 = elt.HasAttribute("size_x");
					if (flag26)
					{
						GVector3 vector = this.size;
						vector.x = float.Parse(elt.GetAttribute("size_x"));
						this.size = vector;
					}
					bool flag27 = elt.HasAttribute("size_y");
					if (flag27)
					{
						GVector3 vector = this.size;
						vector.y = float.Parse(elt.GetAttribute("size_y"));
						this.size = vector;
					}
					bool flag28 = elt.HasAttribute("size_z");
					if (flag28)
					{
						GVector3 vector = this.size;
						vector.z = float.Parse(elt.GetAttribute("size_z"));
						this.size = vector;
					}
				}
				bool flag29 = elt.HasAttribute("rot_angle");
				if (flag29)
				{
					float num2 = float.Parse(elt.GetAttribute("rot_angle"));
					GVector3 v = GVector3.zero;
					bool flag30 = elt.HasAttribute("rot_axis_x");
					if (flag30)
					{
						v.x = float.Parse(elt.GetAttribute("rot_axis_x"));
					}
					bool flag31 = elt.HasAttribute("rot_axis_y");
					if (flag31)
					{
						v.y = float.Parse(elt.GetAttribute("rot_axis_y"));
					}
					bool flag32 = elt.HasAttribute("rot_axis_z");
					if (flag32)
					{
						v.z = float.Parse(elt.GetAttribute("rot_axis_z"));
					}
					// With rot_angle, euler holds the normalized rotation axis and not Euler
					// angles; the angle value itself is parsed but not stored.
					v.Normalize();
					this.euler = v;
				}
				else
				{
					bool flag33 = elt.HasAttribute("euler");
					if (flag33)
					{
						this.euler = GTool.ReadStrVec3(elt.GetAttribute("euler"));
					}
				}
				// A col_name takes precedence over color and color_r/g/b, which are then ignored.
				// Alpha is still read separately below.
				bool flag34 = elt.HasAttribute("col_name");
				if (flag34)
				{
					this.col_name = elt.GetAttribute("col_name").ToLower();
				}
				else
				{
					bool flag35 = elt.HasAttribute("color");
					if (flag35)
					{
						float num3 = float.Parse(elt.GetAttribute("color"));
						GVector4 color = this.col;
						color.x = num3;
						color.y = num3;
						color.z = num3;
						this.col = color;
					}
					else
					{
						bool flag36 = elt.HasAttribute("color_r");
						if (flag36)
						{
							GVector4 color = this.col;
							color.x = float.Parse(elt.GetAttribute("color_r"));
							this.col = color;
						}
						bool flag37 = elt.HasAttribute("color_g");
						if (flag37)
						{
							GVector4 color = this.col;
							color.y = float.Parse(elt.GetAttribute("color_g"));
							this.col = color;
						}
						bool flag38 = elt.HasAttribute("color_b");
						if (flag38)
						{
							GVector4 color = this.col;
							color.z = float.Parse(elt.GetAttribute("color_b"));
							this.col = color;
						}
					}
				}
				bool flag39 = elt.HasAttribute("color_a");
				if (flag39)
				{
					GVector4 color = this.col;
					color.w = float.Parse(elt.GetAttribute("color_a"));
					this.col = color;
				}
				bool flag40 = this.parent.StartsWith("UnitRef");
				if (flag40)
				{
					this.ref_unit = true;
				}
				// This is true only for inactive objects whose parent starts with "UnitRef".
				this.set_pos_on_active = (!this.active && this.parent.StartsWith("UnitRef"));
				// Only the first named object with a positive time_offset registers it. The key is
				// lowercase to match the lookup from animations.
				bool flag41 = this.name.Length > 0 && this.timeOffset > 0f;
				if (flag41)
				{
					string key = this.name.ToLower();
					bool flag42 = !this.owner.dicTimeOffset.ContainsKey(key);
					if (flag42)
					{
						this.owner.dicTimeOffset.Add(key, this.timeOffset);
					}
				}
			}
		}

		public class EffPlane : JDREffectTemplate.EffObj
		{
			public EffPlane(JDREffectTemplate ownerTo, XmlElement elt) : base(ownerTo, elt)
			{
			}

			protected override void _ReadFrom(XmlElement elt)
			{
				base._ReadFrom(elt);
				bool flag = elt.HasAttribute("align_x");
				if (flag)
				{
					GVector3 vector = this.align;
					vector.x = float.Parse(elt.GetAttribute("align_x"));
					// The value is halved, so an align of 1 becomes an offset of 0.5, half the
					// object's size.
					vector.x *= 0.5f;
					this.align = vector;
				}
				bool flag2 = elt.HasAttribute("align_y");
				if (flag2)
				{
					GVector3 vector2 = this.align;
					vector2.y = float.Parse(elt.GetAttribute("align_y"));
					vector2.y *= 0.5f;
					this.align = vector2;
				}
			}
		}

		public class EffMesh : JDREffectTemplate.EffObj
		{
			public EffMesh(JDREffectTemplate ownerTo, XmlElement elt) : base(ownerTo, elt)
			{
			}

			protected override void _ReadFrom(XmlElement elt)
			{
				base._ReadFrom(elt);
				bool flag = elt.HasAttribute("mesh");
				if (flag)
				{
					this.mesh = elt.GetAttribute("mesh");
				}
				bool flag2 = elt.HasAttribute("recv_shadow");
				if (flag2)
				{
					this.recvShadow = bool.Parse(elt.GetAttribute("recv_shadow"));
				}
				bool flag3 = elt.HasAttribute("cast_shadow");
				if (flag3)
				{
					this.castShadow = bool.Parse(elt.GetAttribute("cast_shadow"));
				}
			}
		}

		public class EffBill : JDREffectTemplate.EffObj
		{
			public EffBill(JDREffectTemplate ownerTo, XmlElement elt) : base(ownerTo, elt)
			{
			}

			protected override void _ReadFrom(XmlElement elt)
			{
				base._ReadFrom(elt);
				bool flag = elt.HasAttribute("trace_dir");
				if (flag)
				{
					this.trace_dir = bool.Parse(elt.GetAttribute("trace_dir"));
				}
				bool flag2 = elt.HasAttribute("align_x");
				if (flag2)
				{
					GVector3 vector = this.align;
					vector.x = float.Parse(elt.GetAttribute("align_x"));
					vector.x *= 0.5f;
					this.align = vector;
				}
				bool flag3 = elt.HasAttribute("align_y");
				if (flag3)
				{
					GVector3 vector2 = this.align;
					vector2.y = float.Parse(elt.GetAttribute("align_y"));
					vector2.y *= 0.5f;
					this.align = vector2;
				}
			}
		}

		public class EffParticle : JDREffectTemplate.EffObj
		{
			public EffParticle(JDREffectTemplate ownerTo, XmlElement elt) : base(ownerTo, elt)
			{
			}

			protected override void _ReadFrom(XmlElement elt)
			{
				base._ReadFrom(elt);
				bool flag = elt.HasAttribute("amount");
				if (flag)
				{
					this.amount = int.Parse(elt.GetAttribute("amount"));
				}
				bool flag2 = elt.HasAttribute("duration");
				if (flag2)
				{
					this.duration = float.Parse(elt.GetAttribute("duration"));
				}
				bool flag3 = elt.HasAttribute("duration_chaos");
				if (flag3)
				{
					this.duration_chaos = bool.Parse(elt.GetAttribute("duration_chaos"));
				}
				bool flag4 = elt.HasAttribute("grow");
				if (flag4)
				{
					this.grow = float.Parse(elt.GetAttribute("grow"));
				}
				bool flag5 = elt.HasAttribute("speed");
				if (flag5)
				{
					this.speed = float.Parse(elt.GetAttribute("speed"));
				}
				bool flag6 = elt.HasAttribute("damping");
				if (flag6)
				{
					this.damping = float.Parse(elt.GetAttribute("damping"));
				}
				bool flag7 = elt.HasAttribute("life");
				if (flag7)
				{
					this.life = float.Parse(elt.GetAttribute("life"));
				}
				bool flag8 = elt.HasAttribute("range");
				if (flag8)
				{
					this.emitRange = float.Parse(elt.GetAttribute("range"));
				}
				bool flag9 = elt.HasAttribute("fadeout");
				if (flag9)
				{
					this.fadeout = float.Parse(elt.GetAttribute("fadeout"));
				}
				bool flag10 = elt.HasAttribute("stretch");
				if (flag10)
				{
					this.stretch = float.Parse(elt.GetAttribute("stretch"));
				}
				bool flag11 = elt.HasAttribute("velocity_x");
				if (flag11)
				{
					GVector3 vector = this.velocity;
					vector.x = float.Parse(elt.GetAttribute("velocity_x"));
					this.velocity = vector;
				}
				bool flag12 = elt.HasAttribute("velocity_y");
				if (flag12)
				{
					GVector3 vector = this.velocity;
					vector.y = float.Parse(elt.GetAttribute("velocity_y"));
					this.velocity = vector;
				}
				bool flag13 = elt.HasAttribute("velocity_z");
				if (flag13)
				{
					GVector3 vector = this.velocity;
					vector.z = float.Parse(elt.GetAttribute("velocity_z"));
					this.velocity = vector;
				}
				bool flag14 = elt.HasAttribute("velocity_angle");
				if (flag14)
				{
					this.velocity_angle = float.Parse(elt.GetAttribute("velocity_angle"));
				}
				bool flag15 = elt.HasAttribute("end_parent");
				if (flag15)
				{
					this.end_parent = elt.GetAttribute("end_parent");
				}
				bool flag16 = elt.HasAttribute("free");
				if (flag16)
				{
					this.free = bool.Parse(elt.GetAttribute("free"));
				}
				bool flag17 = elt.HasAttribute("tile_x");
				if (flag17)
				{
					this.tile_x = int.Parse(elt.GetAttribute("tile_x"));
				}
				bool flag18 = elt.HasAttribute("tile_y");
				if (flag18)
				{
					this.tile_y = int.Parse(elt.GetAttribute("tile_y"));
				}
				bool flag19 = elt.HasAttribute("tile_cycle");
				if (flag19)
				{
					this.tile_cycle = int.Parse(elt.GetAttribute("tile_cycle"));
				}
				bool flag20 = elt.HasAttribute("rndAngle");
				if (flag20)
				{
					this.rndAngle = bool.Parse(elt.GetAttribute("rndAngle"));
				}
				bool flag21 = elt.HasAttribute("use_mesh_pos");
				if (flag21)
				{
					this.use_mesh_pos = bool.Parse(elt.GetAttribute("use_mesh_pos"));
				}
				bool flag22 = elt.HasAttribute("mirror");
				if (flag22)
				{
					this.mirror = bool.Parse(elt.GetAttribute("mirror"));
				}
				bool flag23 = elt.HasAttribute("render_mode");
				if (flag23)
				{
					bool flag24 = elt.GetAttribute("render_mode") == "horizon";
					if (flag24)
					{
						this.modeRender = 4;
					}
					else
					{
						bool flag25 = elt.GetAttribute("render_mode") == "vertical";
						if (flag25)
						{
							this.modeRender = 5;
						}
					}
				}
				// A positive stretch forces mode 3 over any render_mode given. Render_mode values
				// other than horizon or vertical leave the mode unchanged.
				bool flag26 = this.stretch > 0f;
				if (flag26)
				{
					this.modeRender = 3;
				}
			}
		}

		public class EffSlash : JDREffectTemplate.EffObj
		{
			public EffSlash(JDREffectTemplate ownerTo, XmlElement elt) : base(ownerTo, elt)
			{
			}

			protected override void _ReadFrom(XmlElement elt)
			{
				base._ReadFrom(elt);
				bool flag = elt.HasAttribute("angleStart");
				if (flag)
				{
					this.angleStart = float.Parse(elt.GetAttribute("angleStart"));
					// The input is in degrees and stored in radians, so 90 becomes about 1.5708.
					// The defaults of -90 and 90 set in the constructor are not converted.
					this.angleStart = this.angleStart / 180f * 3.1415927f;
				}
				bool flag2 = elt.HasAttribute("angleEnd");
				if (flag2)
				{
					this.angleEnd = float.Parse(elt.GetAttribute("angleEnd"));
					this.angleEnd = this.angleEnd / 180f * 3.1415927f;
				}
				bool flag3 = elt.HasAttribute("inner");
				if (flag3)
				{
					this.inner = float.Parse(elt.GetAttribute("inner"));
				}
				// A non-positive inner is clamped to 0.1.
				bool flag4 = this.inner <= 0f;
				if (flag4)
				{
					this.inner = 0.1f;
				}
			}
		}

		public class EffTrail : JDREffectTemplate.EffObj
		{
			public EffTrail(JDREffectTemplate ownerTo, XmlElement elt) : base(ownerTo, elt)
			{
			}

			protected override void _ReadFrom(XmlElement elt)
			{
				base._ReadFrom(elt);
				bool flag = elt.HasAttribute("trace_sec");
				if (flag)
				{
					this.trace_sec = float.Parse(elt.GetAttribute("trace_sec"));
				}
			}
		}

		public class EffLine : JDREffectTemplate.EffObj
		{
			public EffLine(JDREffectTemplate ownerTo, XmlElement elt) : base(ownerTo, elt)
			{
			}

			protected override void _ReadFrom(XmlElement elt)
			{
				base._ReadFrom(elt);
				// This is read without checking presence, so an object with no end_parent gets an
				// empty string, even over an inherited value.
				this.end_parent = elt.GetAttribute("end_parent");
				bool flag = elt.HasAttribute("big_radian");
				if (flag)
				{
					// The reciprocal is stored, so 0.5 gives 2. An input of 0 gives infinity, and
					// the defaults of 0.3 and 1 are not inverted.
					this.big_radian = 1f / float.Parse(elt.GetAttribute("big_radian"));
				}
				bool flag2 = elt.HasAttribute("small_radian");
				if (flag2)
				{
					this.small_radian = 1f / float.Parse(elt.GetAttribute("small_radian"));
				}
				bool flag3 = elt.HasAttribute("tile_x");
				if (flag3)
				{
					this.tile_x = int.Parse(elt.GetAttribute("tile_x"));
				}
				bool flag4 = elt.HasAttribute("tile_y");
				if (flag4)
				{
					this.tile_y = int.Parse(elt.GetAttribute("tile_y"));
				}
				bool flag5 = elt.HasAttribute("sec_tile_change");
				if (flag5)
				{
					this.sec_tile_change = float.Parse(elt.GetAttribute("sec_tile_change"));
				}
			}
		}

		public class EffRing : JDREffectTemplate.EffObj
		{
			public EffRing(JDREffectTemplate ownerTo, XmlElement elt) : base(ownerTo, elt)
			{
			}

			protected override void _ReadFrom(XmlElement elt)
			{
				base._ReadFrom(elt);
				bool flag = elt.HasAttribute("tile_x");
				if (flag)
				{
					this.tile_x = int.Parse(elt.GetAttribute("tile_x"));
				}
				bool flag2 = elt.HasAttribute("tile_y");
				if (flag2)
				{
					this.tile_y = int.Parse(elt.GetAttribute("tile_y"));
				}
				bool flag3 = elt.HasAttribute("sec_tile_change");
				if (flag3)
				{
					this.sec_tile_change = float.Parse(elt.GetAttribute("sec_tile_change"));
				}
				bool flag4 = elt.HasAttribute("width");
				if (flag4)
				{
					this.width = float.Parse(elt.GetAttribute("width"));
				}
				bool flag5 = elt.HasAttribute("width_end_zero");
				// Only the presence of width_end_zero counts; its value is ignored.
				if (flag5)
				{
					this.width_end_zero = true;
				}
				bool flag6 = elt.HasAttribute("end_radius");
				if (flag6)
				{
					this.end_radius = float.Parse(elt.GetAttribute("end_radius"));
				}
			}
		}

		public class EffCurve : JDREffectTemplate.EffObj
		{
			public EffCurve(JDREffectTemplate ownerTo, XmlElement elt) : base(ownerTo, elt)
			{
			}

			protected override void _ReadFrom(XmlElement elt)
			{
				base._ReadFrom(elt);
				bool flag = elt.HasAttribute("auto_euler");
				if (flag)
				{
					this.auto_euler = bool.Parse(elt.GetAttribute("auto_euler"));
				}
				// These three are always overwritten, so a missing attribute clears any inherited
				// value to empty.
				this.tar_start_extra = elt.GetAttribute("start_extra");
				this.tar_end = elt.GetAttribute("tar_end");
				this.tar_end_extra = elt.GetAttribute("tar_end_extra");
			}
		}

		public class EffAni
		{
			public struct Interpret
			{
				public AniType type;

				public List<string> cmds;

				public List<string> values;
			}

			public Dictionary<string, JDREffectTemplate.EffAni.Interpret> dicInter { get; private set; }

			public bool added_time_offset { get; private set; }

			public bool after_trace { get; private set; }

			public bool endable { get; private set; }

			public string extra { get; private set; }

			public List<JDREventKey> listKey { get; private set; }

			public bool loop { get; private set; }

			public float loopLength { get; private set; }

			public string target { get; private set; }

			public string default_name { get; private set; }

			public string eff_name_to_load { get; private set; }

			public AniType type { get; private set; }

			public string option { get; private set; }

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
				// dicInter starts out null for every new instance, so this table is rebuilt for
				// each animation and is never shared between them.
				bool flag = this.dicInter == null;
				if (flag)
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
					// Event has no value names; its keys are built from the XML element instead.
					value18.type = AniType.Event;
					this.dicInter.Add("event", value18);
				}
				bool flag2 = elt == null;
				if (!flag2)
				{
					// The inherited virtual is read first, so attributes and keys from elt add to
					// or overwrite it. Keys from both are merged into one sorted list.
					this._InheritFrom(elt, template);
					this._ReadFrom(elt, template);
				}
			}

			protected void _InheritFrom(XmlElement elt, JDREffectTemplate template)
			{
				this.eff_name_to_load = template.name;
				bool flag = elt.HasAttribute("override");
				if (flag)
				{
					XmlElement xmlElement;
					bool flag2 = template.dicVirtual.TryGetValue(elt.GetAttribute("override").ToLower(), out xmlElement);
					if (flag2)
					{
						this._ReadFrom(xmlElement, template);
					}
				}
			}

			private void _ReadFrom(XmlElement elt, JDREffectTemplate template)
			{
				string name = elt.Name;
				bool flag = elt.Name.IndexOf("Virtual_") > -1;
				if (flag)
				{
					char[] separator = new char[]
					{
						'_'
					};
					string[] array = elt.Name.Split(separator);
					name = array[1];
				}
				JDREffectTemplate.EffAni.Interpret interpret;
				// The element name minus its first three characters is the lookup key, so
				// "AniPosX" maps to "posx". For an inherited Virtual_ element, the part after the
				// first underscore is used instead, e.g. "Virtual_AniRot_x" gives "AniRot" and
				// then "rot".
				bool flag2 = !this.dicInter.TryGetValue(name.Substring(3).ToLower(), out interpret);
				if (flag2)
				{
					JDRDebug.LogError("can not found ani name '" + elt.Name + "'");
				}
				else
				{
					this.type = interpret.type;
					XmlNodeList childNodes = elt.ChildNodes;
					float num = 0f;
					foreach (XmlElement xmlElement in childNodes)
					{
						bool flag3 = xmlElement.Name == "Option";
						if (flag3)
						{
							bool flag4 = xmlElement.HasAttribute("target");
							if (flag4)
							{
								this.target = xmlElement.GetAttribute("target");
							}
							bool flag5 = xmlElement.HasAttribute("extra");
							if (flag5)
							{
								this.extra = xmlElement.GetAttribute("extra");
							}
							bool flag6 = xmlElement.HasAttribute("option");
							if (flag6)
							{
								this.option = xmlElement.GetAttribute("option");
							}
							bool flag7 = xmlElement.HasAttribute("loop");
							if (flag7)
							{
								bool flag8 = xmlElement.GetAttribute("loop") == "endable";
								if (flag8)
								{
									this.loop = true;
								}
								else
								{
									// "endable" loops keep endable true; loop="true" loops cannot
									// be ended; any other text throws from bool.Parse.
									this.loop = bool.Parse(xmlElement.GetAttribute("loop"));
									bool flag9 = this.loop;
									if (flag9)
									{
										this.endable = false;
									}
								}
							}
							bool flag10 = xmlElement.HasAttribute("after_trace");
							if (flag10)
							{
								this.after_trace = bool.Parse(xmlElement.GetAttribute("after_trace"));
							}
						}
						else
						{
							JDREventKey jDREventKey = new JDREventKey();
							float num2 = 0f;
							// A bad time is only logged, and the key is still added at time 0.
							bool flag11 = !float.TryParse(xmlElement.GetAttribute("time"), out num2);
							if (flag11)
							{
								JDRDebug.LogError("can not read ani time");
							}
							num2 += num;
							jDREventKey.SetTime(num2);
							jDREventKey.SetKey(xmlElement.GetAttribute("key"));
							string attribute = xmlElement.GetAttribute("alg");
							bool flag12 = attribute == "inc";
							if (flag12)
							{
								jDREventKey.SetAlg(Alg.Inc);
							}
							else
							{
								bool flag13 = attribute == "dec";
								if (flag13)
								{
									jDREventKey.SetAlg(Alg.Dec);
								}
								else
								{
									bool flag14 = attribute == "bnc";
									if (flag14)
									{
										jDREventKey.SetAlg(Alg.Bnc);
									}
									else
									{
										bool flag15 = attribute == "set";
										if (flag15)
										{
											jDREventKey.SetAlg(Alg.Set);
										}
										else
										{
											bool flag16 = attribute == "dex";
											if (flag16)
											{
												jDREventKey.SetAlg(Alg.Dex);
											}
											else
											{
												bool flag17 = attribute == "dexa";
												if (flag17)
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
							bool flag18 = this.type == AniType.Event;
							if (flag18)
							{
								// Event keys are rebuilt from the element itself, which discards
								// the time, key and alg set above, including the time offset added
								// to them.
								jDREventKey = new JDREventKey(xmlElement);
							}
							else
							{
								int num3 = 0;
								jDREventKey.SetValues(new float[interpret.values.Count]);
								foreach (string text in interpret.values)
								{
									jDREventKey.values[num3] = 0f;
									// A missing or unparsable component stays 0 rather than
									// failing, and the array order follows the Interpret value
									// names, e.g. rot is x, y, z, angle.
									float.TryParse(xmlElement.GetAttribute(text), out jDREventKey.values[num3]);
									num3++;
								}
							}
							bool flag20 = false;
							// Insertion keeps listKey sorted by time. A key equal in time to
							// existing ones goes after them, so keys with the same time keep their
							// document order.
							for (int i = 0; i < this.listKey.Count; i++)
							{
								bool flag21 = this.listKey[i].time <= jDREventKey.time;
								if (!flag21)
								{
									this.listKey.Insert(i, jDREventKey);
									flag20 = true;
									break;
								}
							}
							bool flag22 = !flag20;
							if (flag22)
							{
								this.listKey.Add(jDREventKey);
							}
						}
					}
					bool flag23 = this.target.Length == 0;
					if (flag23)
					{
						this.target = template.default_ani_target;
					}
					bool flag24 = this.target.Length == 0;
					if (flag24)
					{
						JDRDebug.LogError("Can not found Animation Target Name");
					}
					this.default_name = template.default_ani_target;
					bool flag25 = this.default_name.Length == 0;
					if (flag25)
					{
						JDRDebug.LogError("Can not found Animation Default Name");
					}
					float num4 = num;
					// The target's time_offset replaces the running base of zero, so every key is
					// shifted by the whole offset. Example: offset 0.5 with keys at 0 and 1 gives
					// keys at 0.5 and 1.5. A missing target leaves the shift at zero and the keys
					// untouched.
					template.dicTimeOffset.TryGetValue(this.target.ToLower(), out num);
					float num5 = num - num4;
					bool flag26 = num5 > 0f;
					if (flag26)
					{
						foreach (JDREventKey jDREventKey2 in this.listKey)
						{
							jDREventKey2.SetTime(jDREventKey2.time + num5);
						}
					}
					// With no keys this indexing throws. Single-key animations are still parsed
					// here and only filtered out by the caller afterwards, so a keyless Ani
					// element fails at this line before that filter is reached.
					this.loopLength = this.listKey[this.listKey.Count - 1].time - this.listKey[0].time;
				}
			}
		}

		private Dictionary<string, GVector3> dicColor = new Dictionary<string, GVector3>();

		private Dictionary<string, float> dicFloat = new Dictionary<string, float>();

		private int layer = 0;

		private Dictionary<string, float> dicTimeOffset = new Dictionary<string, float>();

		private Dictionary<string, XmlElement> dicVirtual = new Dictionary<string, XmlElement>();

		private string eff_name_to_load;

		private string default_ani_target;

		public bool ignoreTimeScale { get; private set; }

		public bool consumeOne { get; private set; }

		public string name { get; private set; }

		public List<JDREffectTemplate.EffAni> listAni { get; private set; }

		public List<JDREffectTemplate.EffObj> listObj { get; private set; }

		/// <summary>
		/// Top-level children are read in document order, so Virtual_ and Float_ entries must come
		/// before the objects or animations that use them.
		/// </summary>
		public JDREffectTemplate(string nameSet, XmlDocument xmlEffect)
		{
			this.listAni = new List<JDREffectTemplate.EffAni>();
			this.listObj = new List<JDREffectTemplate.EffObj>();
			this.name = "unknown";
			this.name = nameSet.ToLower();
			this.eff_name_to_load = this.name;
			XmlDocument xmlDocument = xmlEffect;
			XmlElement documentElement = xmlDocument.DocumentElement;
			XmlNodeList childNodes = documentElement.ChildNodes;
			this.dicVirtual.Clear();
			this.dicTimeOffset.Clear();
			foreach (XmlNode xmlNode in childNodes)
			{
				bool flag = xmlNode.GetType() == typeof(XmlComment);
				if (!flag)
				{
					// Nodes marked serverignore are skipped whatever their type. Non-comment nodes
					// are then cast to XmlElement, so text or CDATA nodes at the top level would
					// throw.
					bool flag2 = xmlNode.Attributes["serverignore"] != null;
					if (!flag2)
					{
						XmlElement xmlElement = (XmlElement)xmlNode;
						string text = xmlElement.Name;
						// Prefixes are found anywhere in the name, not only at its start, but the
						// key is cut at a fixed length, 8 for "Virtual_" and 6 for "Color_" and
						// "Float_". The key is lowercased so that lookups ignore case.
						int num = text.IndexOf("Virtual_");
						bool flag3 = num > -1;
						if (flag3)
						{
							text = text.Substring(8).ToLower();
							bool flag4 = this.dicVirtual.ContainsKey(text);
							if (flag4)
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
							num = text.IndexOf("Color_");
							bool flag5 = num > -1;
							if (flag5)
							{
								text = text.Substring(6).ToLower();
								bool flag6 = this.dicColor.ContainsKey(text);
								if (flag6)
								{
									JDRDebug.LogError("already exist color '" + text + "'");
								}
								else
								{
									// Channels that are not given default to 1, so an empty Color_
									// element is white.
									GVector3 value = GVector3.one;
									bool flag7 = xmlElement.HasAttribute("r");
									if (flag7)
									{
										value.x = float.Parse(xmlElement.GetAttribute("r"));
									}
									bool flag8 = xmlElement.HasAttribute("g");
									if (flag8)
									{
										value.y = float.Parse(xmlElement.GetAttribute("g"));
									}
									bool flag9 = xmlElement.HasAttribute("b");
									if (flag9)
									{
										value.z = float.Parse(xmlElement.GetAttribute("b"));
									}
									this.dicColor.Add(text, value);
								}
							}
							else
							{
								num = text.IndexOf("Float_");
								bool flag10 = num > -1;
								if (flag10)
								{
									text = text.Substring(6).ToLower();
									bool flag11 = this.dicFloat.ContainsKey(text);
									if (flag11)
									{
										JDRDebug.LogError("already exist float '" + text + "'");
									}
									else
									{
										this.dicFloat.Add(text, float.Parse(xmlElement.GetAttribute("value")));
									}
								}
								else
								{
									string text2 = text;
									string text3 = text2;
									if (text3 != null)
									{
										if (text3 == "Option")
										{
											bool flag12 = xmlElement.HasAttribute("IgnoreTimeScale");
											if (flag12)
											{
												this.ignoreTimeScale = bool.Parse(xmlElement.GetAttribute("IgnoreTimeScale"));
											}
											bool flag13 = xmlElement.HasAttribute("ConsumeOne");
											if (flag13)
											{
												this.consumeOne = bool.Parse(xmlElement.GetAttribute("ConsumeOne"));
											}
											bool flag14 = xmlElement.HasAttribute("Layer");
											if (flag14)
											{
												this.layer = int.Parse(xmlElement.GetAttribute("Layer"));
											}
											continue;
										}
										if (text3 == "Empty")
										{
											this.listObj.Add(new JDREffectTemplate.EffObj(this, xmlElement));
											continue;
										}
										if (text3 == "Plane")
										{
											this.listObj.Add(new JDREffectTemplate.EffPlane(this, xmlElement));
											continue;
										}
										if (text3 == "Billboard")
										{
											this.listObj.Add(new JDREffectTemplate.EffBill(this, xmlElement));
											continue;
										}
										if (text3 == "Particle")
										{
											this.listObj.Add(new JDREffectTemplate.EffParticle(this, xmlElement));
											continue;
										}
										if (text3 == "Trailer")
										{
											this.listObj.Add(new JDREffectTemplate.EffTrail(this, xmlElement));
											continue;
										}
										if (text3 == "Slash")
										{
											this.listObj.Add(new JDREffectTemplate.EffSlash(this, xmlElement));
											continue;
										}
										if (text3 == "Mesh")
										{
											this.listObj.Add(new JDREffectTemplate.EffMesh(this, xmlElement));
											continue;
										}
										if (text3 == "Line")
										{
											this.listObj.Add(new JDREffectTemplate.EffLine(this, xmlElement));
											continue;
										}
										if (text3 == "Ring")
										{
											this.listObj.Add(new JDREffectTemplate.EffRing(this, xmlElement));
											continue;
										}
										if (text3 == "Curve")
										{
											this.listObj.Add(new JDREffectTemplate.EffCurve(this, xmlElement));
											continue;
										}
									}
									// Only names that start with "Ani" become animations; anything
									// else is logged and skipped.
									bool flag15 = xmlElement.Name.IndexOf("Ani") == 0;
									if (flag15)
									{
										JDREffectTemplate.EffAni effAni = new JDREffectTemplate.EffAni(xmlElement, this);
										// Value animations need at least two keys to interpolate
										// between. Active and Event animations are kept even with
										// a single key.
										bool flag16 = effAni.listKey.Count > 1 || effAni.type == AniType.Active || effAni.type == AniType.Event;
										if (flag16)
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
			// Both lookup tables are emptied once parsing ends, so override and time_offset
			// lookups only work while this constructor runs; a virtual or an offset declared after
			// the element that uses it is not yet registered when that element is read.
			this.dicVirtual.Clear();
			this.dicTimeOffset.Clear();
		}
	}
}
