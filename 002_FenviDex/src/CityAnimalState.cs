/*
 * Each animal behaviour is a state with Enter, per-frame Excute and Exit hooks, all called by the
 * state machine with the owning animal. Stand pauses, then hands over to Run, which walks to a
 * random point near the centre and returns to Stand. Follow chases a point beside the current
 * player and ends in Run or Round. Every transition creates a new state object, so the timers set
 * in Enter restart each time.
 */
using System;
using UnityEngine;

public class CityAnimalStateBase
{
    public virtual void Enter(CityAnimal player)
    {

    }

    public virtual void Excute(CityAnimal player)
    {

    }

    public virtual void Exit(CityAnimal player)
    {

    }
}

public class CityAnimalStateStand : CityAnimalStateBase
{
    private float _waitTime;
    private float _timeStart;
    public override void Enter(CityAnimal player)
    {
        // Random.Range with float bounds can return either end, so the pause lasts from 2 to 5
        // seconds.
        _waitTime = UnityEngine.Random.Range(2.0f, 5.0f);
        _timeStart = Time.timeSinceLevelLoad;

        // The animal needs a legacy Animation component with a clip named stand; CrossFade blends
        // into it from whatever was playing.
        Animation am = player.GetComponent<Animation>();
        am.CrossFade("stand");
    }

    public override void Excute(CityAnimal player)
    {
        if (Time.timeSinceLevelLoad - _timeStart >= _waitTime)
        {
            player._stateMachine.ChangeState(new CityAnimalStateRun());
        }
    }

    public override void Exit(CityAnimal player)
    {

    }
}

public class CityAnimalStateRun : CityAnimalStateBase
{
    private float RunArea = 2.0f;

    public override void Enter(CityAnimal player)
    {
        RunArea = player.RunArea;
        RandomDest(player);

        Animation am = player.GetComponent<Animation>();
        am.CrossFade("run");
    }

    public override void Excute(CityAnimal player)
    {
        // Facing is recomputed every frame toward the destination, and the move uses that unit
        // forward vector, so the speed is one unit per second.
        player.transform.forward = (player.DestPos - player.transform.position).normalized;

        player.transform.position = player.transform.position + Time.deltaTime * 1.0f * player.transform.forward;

        // At one unit per second a frame at 60 fps moves about 0.017, well inside the 0.1 band, so
        // the animal stops instead of stepping past its target.
        if ((player.transform.position - player.DestPos).magnitude <= 0.1f)
        {
            player._stateMachine.ChangeState(new CityAnimalStateStand());
        }
    }

    public override void Exit(CityAnimal player)
    {

    }

    private void RandomDest(CityAnimal player)
    {

        Vector3 rndDir = new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), 0.0f, UnityEngine.Random.Range(-1.0f, 1.0f));

        // The x and z of the direction are each drawn from -1 to 1 and then normalized. With
        // RunArea 2 and rndDis 1.5, the destination lies 1.5 units from CenterPos at the centre's
        // height. If both components came out zero, the destination would be the centre itself.
        float rndDis = UnityEngine.Random.Range(0.0f, RunArea);

        player.DestPos = rndDis * rndDir.normalized + player.CenterPos;

    }
}

public class CityAnimalStateFollow : CityAnimalStateBase
{
    float startTime;
    public override void Enter(CityAnimal player)
    {
        Animation am = player.GetComponent<Animation>();
        am.CrossFade("run");

        startTime = Time.timeSinceLevelLoad;
    }

    public override void Excute(CityAnimal player)
    {
        // The target gets a fresh 0.2 to 0.5 offset on x and z every frame, so it jitters beside
        // the player rather than sitting on them.
        Vector3 pos = new Vector3(PageGate.obj.CurPlayer.Pos.x + UnityEngine.Random.Range(0.2f,0.5f), PageGate.obj.CurPlayer.Pos.y, PageGate.obj.CurPlayer.Pos.z + UnityEngine.Random.Range(0.2f,0.5f));
        player.transform.forward = (pos - player.transform.position).normalized;

        player.transform.position = player.transform.position + Time.deltaTime * 1.0f * player.transform.forward;

        // The timeout is tested first, so after 3 seconds the animal switches to Run even if it is
        // already close to the player.
        if (Time.timeSinceLevelLoad - startTime > 3)
        {
            player._stateMachine.ChangeState(new CityAnimalStateRun());
        }
        else if ((player.transform.position - pos).magnitude <= 0.5f)
        {
            player._stateMachine.ChangeState(new CityAnimalStateRound());
        }
    }

    public override void Exit(CityAnimal player)
    {

    }
}

public class CityAnimalStateRound : CityAnimalStateBase
{
    float startTime;
    public override void Enter(CityAnimal player)
    {
        Animation am = player.GetComponent<Animation>();
        am.CrossFade("run");

        startTime = Time.timeSinceLevelLoad;
    }

    public override void Excute(CityAnimal player)
    {

    }

    public override void Exit(CityAnimal player)
    {

    }
}
