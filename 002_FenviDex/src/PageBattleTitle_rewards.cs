/*
 * Animates reward pieces on the battle result page: each RewardElt swings along a horizontal arc
 * centred 120 units behind the sibling "Resource" transform, overshoots slightly, settles, and can
 * later be slid further along the arc by Shift. The subclasses layer timed content over this
 * motion: a chest that opens and then counts up an amount or bounces item slots into place, a
 * guild-war point count, and a score count with a portrait. Start runs the virtual _Build and then
 * stamps timeToStart, and every Update and IsOverTime measures from it in unscaled time, so the
 * animation keeps running while Time.timeScale is zero. The static totalReward is shared by all
 * elements and is read by both _Build and Shift to space the slots.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ContainerSys;
using EffectSys;
using FastBuf;
using Proto;

public class RewardElt : MonoBehaviour
{
	static float	COUNT_SOUND_GAP		= 0.07f;
	static float	INIT_ANGLE			= 45.0f;
	static float	MOVE_RADIUS			= 120.0f;
	static float	OVER_ANGLE_RATE		= 0.05f;
	static float	SHIFT_ANGLE_RATE	= 0.3f;
	static float	SHIFT_FIRST_GAP		= 0.1f;
	static float	SHIFT_GAP			= 0.05f;
	static float	SHIFTING_TIME		= 0.3f;
	static float	SHOW_RECOVER_TIME	= 0.1f;
	static float	SHOW_TIME			= 0.3f;

	public static int	totalReward;

	public RewardCategory	category;
	public float			MOVE_END_POS_RATE;
	public bool				reverse_showing;
	public int				idxOrder		= -1;
	public PageBattleTitle.RewardID	rid;
	public Transform		trCam;
	public Transform		trGUI;

	protected float		timeToStart;
	protected Transform	trRes;

	/// <summary>
	/// Start rate of the show swing; the swing ends at 1 + over_rate, so a negative value leaves
	/// the element short of the Resource position.
	/// </summary>
	private float				over_rate;
	/// <summary>
	/// Last rate given to _set_showing_pos; Shift starts from it, so a shift picks up wherever the
	/// element currently sits.
	/// </summary>
	private float				rateShift;
	private float				rateShiftEnd;
	private float				rateShiftStart;
	private Vector3				rotCen;
	private bool				shifting;
	private bool				showing			= true;
	private float				timeToShift;
	/// <summary>
	/// Starts at a full gap so the first _count_sound call plays a tick at once.
	/// </summary>
	private float				timeToSoundGap	= COUNT_SOUND_GAP;

	/// <summary>
	/// The base element never reports itself finished; subclasses override this with their own end
	/// times.
	/// </summary>
	public virtual bool IsOverTime()	{ return false; }

	public void Shift(int cnt, bool over)
	{
		shifting		= true;

		// Slots are numbered from the newest: with cnt 5, idxOrder 3 gives shiftOrder 0 and idxOrder 0
		// gives shiftOrder 3, so the newest element starts shifting first, SHIFT_FIRST_GAP after the
		// call, and each older one SHIFT_GAP later.
		var	shiftOrder			= cnt - 2 - this.idxOrder;
		this.timeToShift	= Time.unscaledTime + SHIFT_FIRST_GAP + SHIFT_GAP * shiftOrder;
		this.rateShiftStart	= this.rateShift;
		if ( over )
			this.rateShiftEnd	= this.rateShift + SHIFT_ANGLE_RATE;
		else
		{
			// Half the number of counted rewards minus one, capped at five rewards: totalReward 5
			// gives 2, totalReward 3 gives 1.
			var	cntGoodRwd	= (Mathf.Min(totalReward, 5) - 1) * 0.5F;
			var	ig			= -Mathf.Max(0, cnt - 1 - cntGoodRwd);
			// With totalReward 5 and cnt 5, ig is -2, so idxOrder 0 ends at 1.6 and idxOrder 4
			// ends at 0.4; with cnt 3 ig is 0, so idxOrder 2 ends at 1.0.
			this.rateShiftEnd	= 1.0F + (ig + (cnt - 1 - this.idxOrder)) * SHIFT_ANGLE_RATE;
		}
	}

	protected virtual void _Build()
	{
		// Requires the parent to have a child named "Resource"; the element starts at that child's
		// local position.
		this.trRes			= transform.parent.FindChild("Resource");
		transform.localPosition	= this.trRes.localPosition;

		this.rotCen		= this.trRes.localPosition;
		this.rotCen.z	-= MOVE_RADIUS;

		var	cntGoodRwd		= (Mathf.Min(totalReward, 5) - 1) * 0.5F;
		// Elements beyond the first few start further back: with totalReward 3 (cntGoodRwd 1) and
		// idxOrder 2 the clamp gives 1, so over_rate is -0.3 - MOVE_END_POS_RATE; the clamp caps
		// the extra offset at -0.6.
		this.over_rate		= -Mathf.Clamp(this.idxOrder - cntGoodRwd, 0, 2) * SHIFT_ANGLE_RATE - MOVE_END_POS_RATE;

		_set_showing_pos(this.over_rate);
	}

	protected void		_count_sound()
	{
		this.timeToSoundGap	+= Time.unscaledDeltaTime;
		if ( this.timeToSoundGap >= COUNT_SOUND_GAP )
		{
			// Plays at most once per call, and subtracting the gap keeps the leftover time, so the
			// tick rate does not drift with the frame rate.
			SoundContainer.single.Play("countfast", 1.2F);
			this.timeToSoundGap	-= COUNT_SOUND_GAP;
		}
	}

	protected virtual void Update()
	{
		var	tSpan	= Time.unscaledTime - this.timeToStart;
		if ( this.showing )
		{
			var		rate	= 0.0F;
			// For the first 0.3 seconds a sine ease carries the rate from over_rate to over_rate +
			// 1.05, overshooting the rest point by OVER_ANGLE_RATE.
			if ( tSpan < SHOW_TIME )
			{
				var	x	= Mathf.Min(tSpan / SHOW_TIME, 1);
				var	y	= Mathf.Sin(x * Mathf.PI * 0.5F);
				rate	= this.over_rate + y * (1.0F + OVER_ANGLE_RATE);
			}
			else if ( tSpan < SHOW_TIME + SHOW_RECOVER_TIME )
			{
				tSpan	-= SHOW_TIME;
				var	x	= Mathf.Min(tSpan / SHOW_RECOVER_TIME, 1);
				// For the next 0.1 seconds a cosine ease takes the overshoot back to zero, ending
				// at 1 + over_rate.
				var	y	= 0.5F - Mathf.Cos(x * Mathf.PI) * 0.5F;
				rate	= 1.0F + over_rate + (1.0F - y) * OVER_ANGLE_RATE;
			}
			else
			{
				rate			= 1.0F + over_rate;
				// Shifting is checked only after showing ends, so a Shift call made during the
				// show swing waits until the swing settles.
				this.showing	= false;
			}

			_set_showing_pos(rate);
		}
		else if ( shifting )
		{
			tSpan	= Time.unscaledTime - this.timeToShift;
			// Before its staggered start time the element holds its position.
			if ( tSpan < 0 )
				return;

			var	rate	= Mathf.Clamp(tSpan / SHIFTING_TIME, 0, 1);
			// Clearing the flag on the frame that reaches 1 still applies the exact end rate
			// below.
			if ( rate == 1.0F )
				this.shifting	= false;

			var	y	= Mathf.Sin(rate * Mathf.PI * 0.5F);
			var	val	= this.rateShiftStart * (1.0F - y) + this.rateShiftEnd * y;
			_set_showing_pos(val);
		}
	}

	private void		_set_showing_pos(float rate)
	{
		this.rateShift		= rate;
		var	factorInit			= this.reverse_showing ? -1 : 1;
		// Rate 1 gives angle 0 and puts the element exactly on the Resource position; rate 0 turns
		// it 45 degrees about the vertical axis, and reverse_showing mirrors this to the other
		// side.
		transform.localPosition	= Quaternion.AngleAxis(INIT_ANGLE * (1 - rate) * factorInit, Vector3.up) * (Vector3.forward * MOVE_RADIUS) + this.rotCen;
	}

	private void		LateUpdate()
	{
		// Also needs trCam whenever trGUI is set.
		if ( null == this.trGUI )
			return;

		if ( !this.trGUI.gameObject.activeSelf )
			this.trGUI.gameObject.SetActive(true);
		var		cen0		= transform.position;
		var		dir			= this.trCam.position - cen0;
		// Runs after Update has moved the element, so the GUI follows the current frame's
		// position; it sits 20 units toward the camera so it draws in front of the element.
		this.trGUI.position	= cen0 + dir.normalized * 20.0F;
	}

	private void Start()
	{
		_Build();
		// Stamped after _Build, so timeToStart stays 0 until Start runs and the subclasses'
		// IsOverTime checks return false before that.
		this.timeToStart		= Time.unscaledTime;
		SoundContainer.single.Play("slashsword", 1.4F);
	}
}
public class RewardEltChest : RewardElt
{
	/// <summary>
	/// Start offset into the "opening" clip, indexed by category like res and TIME_TO_ANI.
	/// </summary>
	static float[]		SHIFT_ANI			= new float[] { 0, 0.15F, 0.5F, 0.45F };
	static float		TIME_BOUNCE_ITEM	= 0.8F;
	static float		TIME_ITEM_GAP		= 0.2F;
	static float		TIME_LENGTH_COUNT	= 0.6F;
	static float		TIME_LENGTH_SMALL	= 0.3F;
	static float		TIME_START_COUNT	= 1.0F;
	static float		TIME_START_ITEM		= 1.0F;
	static float		TIME_START_SMALL	= 1.4F;
	/// <summary>
	/// Delay before the opening clip plays: 0.2 seconds for category index 0, immediate for the
	/// others.
	/// </summary>
	static float[]		TIME_TO_ANI			= new float[] { 0.2F, 0, 0, 0 };
	static float		TIME_TO_EFF			= 0.9F;
	static float		TIME_TO_SND			= 0.8F;
	static Vector2		POS_ITEM_BY_1		= new Vector2(0, 10);
	static Vector2[]	POS_ITEM_BY_2		= new Vector2[] { new Vector2(35, 35), new Vector2(-35, -20) };
	static Vector2[]	POS_ITEM_BY_3		= new Vector2[] { new Vector2(40, 60), new Vector2(-40, 20), new Vector2(20, -45) };
	static string[]		res					= new string[] { "Gold", "Etc", "Cubic", "Item" };

	private bool			ani_played;
	private string			eff			= "chestlight";
	private bool			eff_played;
	private Image			imgIcon;
	private bool			scaled;
	private bool			snd_played;
	private Transform		trChest;
	private Transform		trMesh;
	private Text			txtAmount;

	private List<bool>		isReached			= new List<bool>();
	private List<Vector3>	posItemEnd			= new List<Vector3>();

	public override bool IsOverTime()	{ return (0 < this.timeToStart) && (Time.unscaledTime - this.timeToStart > TIME_START_SMALL); }

	protected override void _Build()
	{
		base._Build();

		var	idx		= (int)this.category;
		if ( idx >= 4 )
			GameDebug.LogError("RewardChestElt category = " + this.category.ToString());

		var	trCh			= trRes.FindChild("Chest" + res[idx]);
		// Clones the matching chest template under Resource and reparents the copy to this
		// element, keeping the template's local pose.
		var	goChest			= ContainerMonitor.Instantiate<GameObject>(trCh.gameObject);

		goChest.name		= res[idx];
		this.trChest			= goChest.transform;
		this.trChest.parent	= transform;
		this.trChest.localPosition	= trCh.localPosition;
		this.trChest.localRotation	= trCh.localRotation;

		this.trMesh		= this.trChest.FindChild("Mesh");

		goChest.SetActive(true);

		if ( null != this.trGUI )
		{
			if ( RewardCategory.ChestItem == this.category )
			{
				var	cntSlot	= this.rid.listSlot.Count;

				for ( var itSlot = 0 ; itSlot < this.rid.listSlot.Count ; ++itSlot )
				{
					var	slot		= this.rid.listSlot[itSlot];

					slot.resizeRate	= 0.7F;
					slot.ResizeElt();

					slot.transform.SetParent(this.trGUI);
					slot.transform.localScale	= Vector3.one;
					slot.transform.localScale	= Vector3.one;
					// Only one, two or three slots get preset spots; any other count keeps the
					// slot's current local position as its landing point.
					if ( 1 == cntSlot )
						slot.transform.localPosition	= POS_ITEM_BY_1;
					else if ( 2 == cntSlot )
						slot.transform.localPosition	= POS_ITEM_BY_2[itSlot];
					else if ( 3 == cntSlot )
						slot.transform.localPosition	= POS_ITEM_BY_3[itSlot];

					// Landing points and reached flags are stored per slot so _update_items can
					// animate toward them by index.
					this.posItemEnd.Add(slot.transform.localPosition);
					this.isReached.Add(false);
				}
			}
			else
			{
				this.imgIcon		= Any.CHILD<Image>(this.trGUI, "Icon");
				this.txtAmount		= Any.CHILD<Text>(this.trGUI, "Amount");
			}
		}

		switch ( this.category )
		{
		case RewardCategory.ChestGold:		this.eff					= "chestgold";			break;
		case RewardCategory.ChestCubic:		this.eff					= "chestcubic";			break;
		// Material chests use the gold effect only when material_type is 0; other types keep
		// "chestlight".
		case RewardCategory.ChestMaterial:	if ( 0 == this.rid.material_type )	this.eff	= "chestgold"; break;
		}
	}
	protected override void Update()
	{
		base.Update();

		var	idx		= (int)this.category;
		var	span	= Time.unscaledTime - this.timeToStart;
		if ( !this.ani_played && span >= TIME_TO_ANI[idx] )
		{
			this.ani_played		= true;
			trMesh.GetComponent<Animation>().Play("opening");
			// Jumping into the clip by SHIFT_ANI skips its opening part for categories with a
			// nonzero offset.
			trMesh.GetComponent<Animation>()["opening"].time	= SHIFT_ANI[idx];
		}
		if ( !this.eff_played && span >= TIME_TO_EFF )
		{
			this.eff_played		= true;
			if ( !string.IsNullOrEmpty(this.eff) )
				EffManager.single.Add(this.eff, transform, false);
		}
		if ( !snd_played && span >= TIME_TO_SND )
		{
			this.snd_played		= true;
			SoundContainer.single.Play("chestopen", 1.4F);
		}
		if ( !scaled && span > TIME_START_SMALL )
		{
			span	-= TIME_START_SMALL;
			var	x	= Mathf.Min(span / TIME_LENGTH_SMALL, 1);
			var	y	= Mathf.Sin(x * Mathf.PI * 0.5F);
			// After 1.4 seconds the chest shrinks over 0.3 seconds with a sine ease to 0.8 of its
			// size.
			trChest.localScale	= Vector3.one * (1.0F - y * 0.2F);
			if ( x == 1 )
				scaled	= true;
		}

		if ( RewardCategory.ChestItem == this.category )
			_update_items();
		else
			_update_count();
	}
	private void	_update_count()
	{
		if ( null == this.trGUI )
			return;

		var	span		= Time.unscaledTime - this.timeToStart - TIME_START_COUNT;
		if ( span < 0 )
			return;
		this.imgIcon.gameObject.SetActive(true);
		this.txtAmount.gameObject.SetActive(true);

		var	rate		= Mathf.Clamp(span / TIME_LENGTH_COUNT, 0, 1);
		// Counts up over 0.6 seconds: with amount 50, half a count length in gives rate 0.5 and
		// "+25".
		var	strAmount	= "+" + Mathf.RoundToInt(this.rid.amount * rate).ToString();
		// The text is reassigned only when the string changes.
		if ( this.txtAmount.text != strAmount )
			this.txtAmount.text	= strAmount;

		if ( rate < 1.0F )
			_count_sound();
	}
	private void	_update_items()
	{
		var	span		= Time.unscaledTime - this.timeToStart - TIME_START_ITEM;
		if ( span < 0 )
			return;
		for ( var itSlot = 0 ; itSlot < this.rid.listSlot.Count ; ++itSlot )
		{
			if ( this.isReached[itSlot] )
				continue;
			var	slot		= this.rid.listSlot[itSlot];
			// The multiplier compounds through the loop, so later slots move faster: with three
			// slots, slot 0 lands 0.8 seconds after the item start, slot 1 about 0.67 seconds
			// after (0.8 / 1.2), and slot 2 about 0.48 seconds after (0.8 / 1.68).
			span	*= 1.0F + TIME_ITEM_GAP * itSlot;
			var	rate		= Mathf.Min(span / TIME_BOUNCE_ITEM, 1);
			var	y			= Mathf.Sin(rate * Mathf.PI);
			var	posEnd		= this.posItemEnd[itSlot];
			// Moves straight from the GUI origin to the landing point while sin(rate·π) adds a
			// 200-unit hop that peaks halfway and is zero on landing.
			slot.transform.localPosition	= new Vector3(posEnd.x * rate, posEnd.y * rate + y * 200, posEnd.z * rate);
			slot.gameObject.SetActive(true);

			if ( rate == 1.0F )
			{
				SoundContainer.single.Play("flash", 1.4F);
				// Once flagged, a slot is skipped in later frames, so the flash plays once per
				// slot.
				this.isReached[itSlot]	= true;
			}
		}
	}
}
public class RewardEltGuildWar : RewardElt
{
	static float			TIME_END				= 1.8F;
	static float			TIME_LENGTH_COUNT		= 0.8F;
	static float			TIME_START_COUNT		= 0.4F;
	 
	private Image			imgIconGuild;
	private Text			textName;
	private Text			textPoint;
	 
	public override bool IsOverTime()	{ return (0 < this.timeToStart) && (Time.unscaledTime - this.timeToStart > TIME_END); }

	protected override void _Build()
	{
		base._Build();

		// Unlike the chest, this needs trGUI with the "Deco" children present.
		this.imgIconGuild		= Any.CHILD<Image>(this.trGUI, "Deco/Icon");
		this.textName			= Any.CHILD<Text>(this.trGUI, "Deco/Name");
		this.textPoint			= Any.CHILD<Text>(this.trGUI, "Deco/Point");

		this.textName.text				= this.rid.desc;
		this.textPoint.text				= this.rid.amount.ToString();

		// material_type holds a guild level here; the mark sprite is set only when that level has
		// config.
		GuildLv_config guildLvInfo = ConfigMgrHelper.GetGuildInfoByLv((byte)this.rid.material_type);
		if(null != guildLvInfo)
		{
			TexContainer.single.SetSprite(guildLvInfo.GuildMark, this.imgIconGuild);
		}
	}

	protected override void Update()
	{
		base.Update();

		var	span		= Time.unscaledTime - this.timeToStart;
		if ( span < TIME_START_COUNT )
			return;

		span				-= TIME_START_COUNT;
		var	rate			= Mathf.Min(1, span / TIME_LENGTH_COUNT);
		// After 0.4 seconds the points count up from 0 to amount over 0.8 seconds.
		var	strAmount		= Mathf.RoundToInt(this.rid.amount * rate).ToString();
		if ( this.textPoint.text != strAmount)
		{
			this.textPoint.text	= strAmount;
		}

		if ( span < TIME_LENGTH_COUNT )
		{
			_count_sound();
		}
	}
}
public class RewardEltLenusScore : RewardElt
{
	static float	TIME_END			= 1.4F;
	static float	TIME_LENGTH_COUNT	= 0.8F;
	static float	TIME_START_COUNT	= 0.4F;
	
	public bool		isArena;
	
	private Image	imgPortrait;
	private Text	txtAddScore;
	private Text	txtBonusScore;
	private Text	txtName;
	
	public override bool IsOverTime()	{ return (0 < this.timeToStart) && (Time.unscaledTime - this.timeToStart > TIME_END); }
	
	protected override void _Build()
	{
		base._Build();

		this.imgPortrait	= Any.CHILD<Image>(this.trGUI, "Frame/Portrait");
		this.txtName		= Any.CHILD<Text>(this.trGUI, "Name");
		this.txtAddScore	= Any.CHILD<Text>(this.trGUI, "AddScore");
		this.txtBonusScore	= Any.CHILD<Text>(this.trGUI, "BonusScore");

		this.txtAddScore.text	= "0";
		this.txtName.text		= Info.GetBotName(this.rid.desc);
		this.txtBonusScore.text	= string.Empty;

		// The bonus line is shown only outside the arena and only when rate_s is positive.
		this.txtBonusScore.gameObject.SetActive(this.rid.rate_s > 0 && !isArena);

		// Negative score changes outside the arena are tinted red; they then get no "+" prefix
		// below.
		if (rid.amount < 0 && !isArena)
		{
			this.txtAddScore.color = new Color(0.77f, 0.27f, 0.27f);
			this.txtBonusScore.color = new Color(0.77f, 0.27f, 0.27f);
		}


		if (isArena)
		{
			this.txtAddScore.fontSize		= 42;
			// In the arena layout the score text is larger and moved down 10 units.
			this.txtAddScore.rectTransform.anchoredPosition = this.txtAddScore.rectTransform.anchoredPosition + Vector2.up * (-10.0f);
		}

		var	unit			= ConfigMgrHelper.GetUnitOrMonsterInfo(this.rid.material_type);
		if ( null != unit )
			TexContainer.single.SetSprite(unit.Icon + "_R", this.imgPortrait);
	}
	
	protected override void Update()
	{
		base.Update();
		
		var	span		= Time.unscaledTime - this.timeToStart;
		if ( span < TIME_START_COUNT )
			return;
		
		span				-= TIME_START_COUNT;
		var	rate			= Mathf.Min(1, span / TIME_LENGTH_COUNT);

		if (!isArena)
		{
			var strAmount = ((this.rid.amount < 0)?string.Empty:"+") + Mathf.RoundToInt(this.rid.amount * rate).ToString();
			if (this.txtAddScore.text != strAmount)
				this.txtAddScore.text = strAmount;

			if ((this.rid.rate_s > 0))
			{
				// The bonus counts up at the same rate as the main score and is wrapped in the
				// UI1100 text.
				var	strBonus		= STR.Get("UI1100", ((this.rid.rate_s < 0) ? string.Empty : "+") + Mathf.RoundToInt(this.rid.rate_s * rate).ToString());
				if (this.txtBonusScore.text != strBonus)
					this.txtBonusScore.text = strBonus;
			}
		}
		else
		{
			// In the arena both values, amount and rate_s, go into one text, each in its own
			// colour.
			var strAddScore = "<color=#4595c3>" + STR.Get("UI0736", Mathf.RoundToInt(rate * this.rid.amount).ToString()) + "</color> <color=#c34545>" + STR.Get("UI0738", Mathf.RoundToInt(rate * this.rid.rate_s).ToString()) + "</color>";
			if (this.txtAddScore.text != strAddScore)
				this.txtAddScore.text	= strAddScore;
		}

		// Ticks play only while the count is running, from 0.4 to 1.2 seconds after start.
		if (span < TIME_LENGTH_COUNT)
		{
			_count_sound();
		}
	}
}
