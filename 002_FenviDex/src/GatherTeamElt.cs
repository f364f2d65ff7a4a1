using UnityEngine;

public class GatherTeamElt : MonoBehaviour
{
}
