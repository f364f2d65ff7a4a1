using UnityEngine;

namespace JDRAI
{
    /// <summary>
    /// Added by a charge event that carries "use_friend_hp": while the owner keeps charging it
    /// pays reduce_hp of its HP per second, never below 1 HP, and is flagged in_use_friend_hp
    /// (sent to the other clients). When the charge ends the flag is cleared and the component
    /// removes itself.
    /// </summary>
    public class MaintainUseHP : MonoBehaviour
    {
        public float reduce_hp;
        public UnitBattle owner;

        void Start()
        {
            if (owner != null)
                owner.in_use_friend_hp = true;
        }

        void Update()
        {
            if (owner == null || owner.Died() || !owner.IsCharging())
            {
                Destroy(this);
                return;
            }

            float cost = Mathf.Min(reduce_hp * Time.deltaTime, owner.hp - 1f);
            if (cost > 0f)
                owner.ChangeHP(-cost);
        }

        void OnDestroy()
        {
            if (owner != null)
                owner.in_use_friend_hp = false;
        }
    }
}
