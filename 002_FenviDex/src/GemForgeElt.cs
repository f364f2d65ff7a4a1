using UnityEngine;

public class GemForgeElt : MonoBehaviour
{
}
