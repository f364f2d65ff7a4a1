using UnityEngine;

public class DiceShow : MonoBehaviour
{
}
