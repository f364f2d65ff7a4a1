using UnityEngine;

public class FuncFlutterElt : MonoBehaviour
{
}
