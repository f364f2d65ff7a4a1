/*
 * Registers itself with TooltipCreator on Awake; Start and Update do nothing.
 */
using UnityEngine.UI;
using UnityEngine;
using FenviDex;

public class StrengthMainUi : MonoBehaviour
{
    void Start () {
       
    }

    void Update () {
        
    }

    void Awake()
    {
        TooltipCreator.Add(this);
    }
}
