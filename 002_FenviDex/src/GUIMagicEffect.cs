using UnityEngine;

public class GUIMagicEffect : MonoBehaviour
{
}
