using UnityEngine;

public class TurnRoundAnim : MonoBehaviour
{
}
