using UnityEngine;

/// <summary>
/// Holds a target type and index for a team target entry.
/// </summary>
public class FormATeamTargetData : MonoBehaviour 
{
	public int m_index;
    public int m_targetType = 1;


	public void SetData(int type, int index)
    {
        m_targetType = type;
        m_index = index;
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
