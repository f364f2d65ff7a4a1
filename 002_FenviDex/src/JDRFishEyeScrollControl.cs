using UnityEngine;

public class JDRFishEyeScrollControl : MonoBehaviour
{
}
