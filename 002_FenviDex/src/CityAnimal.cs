/*
 * Makes an animal wander: Start records its spawn point as the centre of its roaming area and
 * starts a state machine in the standing state, which Update advances each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Proto;
using TalnoTec;

public class CityAnimal : MonoBehaviour 
{
    public CityAnimalStateMachine _stateMachine;
    public Vector3 CenterPos;

    public Vector3 DestPos;

    [SerializeField]
    public float RunArea = 2.0f;

    void Start()
    {
        CenterPos = this.gameObject.transform.position;

        CityAnimalStateBase state = new CityAnimalStateStand();
        _stateMachine = new CityAnimalStateMachine(this);
        _stateMachine.ChangeState(state);
    }

    void Update()
    {
        _stateMachine.Update();
    }

    void OnDrawGizmosSelected()
    {
    }

    static public bool IsInAnimalCell(CityPlayer player)
    {
        if (player == null) return false;

        // The box is inclusive and checks x and z only, ignoring height: a player at (0, y, -30)
        // is inside, one at z -10 is not.
        if (player.Pos.x >= -3.0f && player.Pos.x <= 6.0f && player.Pos.z >= -40.0f && player.Pos.z <= -20.0f)
        {
            return true;
        }

        return false;
    }
}
