/*
 * Spins the object about z, each frame adding speed × (10 − 5·curRate) degrees per second, so with
 * speed 1 it slows from 10 to 5 °/s over the duration; without isLoop it then snaps back to its
 * starting angle and finishes.
 */
using UnityEngine;
using System.Collections;

public class TweenUIRotation : TweenUI
{
    public float speed = 1f;

    protected override void Awake()
    {
        tween_function = StartRotate;
        base.Awake();
    }

    IEnumerator StartRotate()
    {
        float origin_angle = transform.localRotation.eulerAngles.z;
        while (true)
        {
            float cur_angle = transform.localRotation.eulerAngles.z + Time.deltaTime * speed * (10f - curRate * 5f);
            if (!isLoop && curRate >= 1f)
            {
                transform.localRotation = Quaternion.Euler(0, 0, origin_angle);
                break;
            }
            if (cur_angle >= 360)
                cur_angle -= 360;
            
            transform.localRotation = Quaternion.Euler(0, 0, cur_angle);
            yield return null;
        }
        yield return new WaitForSeconds(enddelay);
        FinishTween();
    }

}
