using UnityEngine;

public class MsgGold : MonoBehaviour
{
}
