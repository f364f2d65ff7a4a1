/*
 * Shows a number countdown on textCount by chaining alpha tweens. Each number fades in over 0.3 s,
 * holds 0.7 s and fades out over 0.3 s, and after the last one the guild war page, if present, is
 * told to start. The static obj holds the most recently enabled instance, and that instance clears
 * it when destroyed.
 */
using UnityEngine;
using UnityEngine.Events;
using UtilSys;
using UnityEngine.UI;

public class CountDown : PageTiny {

    #region [Variable]
	public static CountDown obj;
    private int COUNT_DOWN;
    public Text textCount;
    #endregion

    #region [Custome Function]
    public void SetCount( int count ) {
        this.COUNT_DOWN = count;
        this._show_count_donw();
    }
    #endregion

    protected override void OnDestroy() {
		base.OnDestroy();
		if (obj == this)
			obj = null;
	}

    private void _hide_count_down() {
        TweenUIAlpha alpha = textCount.gameObject.AddComponent<TweenUIAlpha>();
        alpha.alphaFrom = 1f;
        alpha.alphaTo = 0f;
        alpha.startdelay = 0.7f;
        alpha.duration = 0.3f;
        // At 1 or below, the fade-out leads to the start call instead of another number, so
        // SetCount(3) shows 3, 2, 1 and then starts.
        if ( COUNT_DOWN <= 1 ) {
            alpha.next_function = this._start_func;
        } else {
            alpha.next_function = this._show_count_donw;
        }
        alpha.BeginTween();

        // The decrement comes after the callback is chosen, so the next fade-in shows one less and
        // the value stops at 1.
        if ( COUNT_DOWN > 1 ) {
            COUNT_DOWN--;
        }
    }

    private void _show_count_donw() {
        textCount.text = COUNT_DOWN.ToString();
        TweenUIAlpha alpha = textCount.gameObject.AddComponent<TweenUIAlpha>();
        alpha.alphaFrom = 0f;
        alpha.alphaTo = 1f;
        alpha.duration = 0.3f;
        alpha.next_function = this._hide_count_down;
        alpha.BeginTween();
    }

    private void _start_func() {
        if ( PageGuildWar.obj ) {
            PageGuildWar.obj.GuildWarStart();
        }
    }
        
    void OnEnable()
    {
        obj = this;
    }
}
