using UnityEngine;

public class ActiveHarmRankElt : MonoBehaviour
{
}
