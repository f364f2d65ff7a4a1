using UnityEngine;

public class AccountSkillElt : MonoBehaviour
{
}
