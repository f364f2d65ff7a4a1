using UnityEngine.UI;
using UnityEngine;
using ProtobufI;
using FenviDex;
using XEngineActor;

public class StrengthMainUi : MonoBehaviour
{
    void Start () {
       
    }

    void Update () {
        
    }

    void Awake()
    {
        // Registers tooltips for this screen when it wakes.
        TooltipCreator.Add(this);
    }
}
