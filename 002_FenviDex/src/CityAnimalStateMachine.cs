/*
 * Keeps one current state for an animal: switching calls Exit on the old state, then Enter on the
 * new one, Update ticks the current state, and a null state is ignored.
 */
using UnityEngine;

public class CityAnimalStateMachine
{
    private CityAnimal _ower;
    private CityAnimalStateBase _curState;

    public CityAnimalStateMachine(CityAnimal owner)
    {
        _ower = owner;
    }

    public void ChangeState(CityAnimalStateBase state)
    {
        if (state == null) { return; }

        if (_curState != null)
        {
            _curState.Exit(_ower);
        }

        _curState = state;

        _curState.Enter(_ower);
    }

    public void Update()
    {
        if (_curState != null)
        {
            _curState.Excute(_ower);
        }
    }
}
