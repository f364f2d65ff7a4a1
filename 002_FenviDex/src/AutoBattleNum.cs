/*
 * Shows the account's auto-battle played count in a label; the enabled instance can be reached
 * through the static field.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoBattleNum : MonoBehaviour
{
    public static AutoBattleNum obj;
    public Text m_txtNum;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnEnable()
    {
        obj = this;
    }

    void OnDisable()
    {
        // Only clear the static reference if no newer instance has replaced this one.
        if (obj == this)
        {
            obj = null;
        }
    }
    public void SetNum()
    {
        m_txtNum.text = STR.Get("UI25528",Info.jAccountInfo.m_autoPlayedCount.ToString());
    }
}
