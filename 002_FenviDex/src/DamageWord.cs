using UnityEngine;

public class DamageWord : MonoBehaviour
{
}
