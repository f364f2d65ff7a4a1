using UnityEngine;

public class TipAddAccountExp : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
    }
	
	// Update is called once per frame
	void Update () {
        
	}

    void Awake()
    {
        // Registers with TooltipCreator in Awake so it is added before any Start runs.
        TooltipCreator.Add(this);
    }
}
