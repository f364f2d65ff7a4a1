/*
 * Turns keyboard keys and UI button presses into player operations for the main unit, and sends a
 * request through the JDRGate given to Init only when the operation changes. UpdateInput polls the
 * keys and passes any change to InputFromUI. Init must run before any input call, because gate is
 * used without a check.
 */
using UnityEngine;
using TalnoTec;

using TalnoTec.IXRANOWorld.Elements;

public class BattleInputManager
{
    JDRGate gate;
    /// <summary>
    /// 255 stands for no operation. btnState tracks the operation last sent, and btnStateOnKey
    /// tracks what the keyboard last reported.
    /// </summary>
    JDRUnit.PlayerOperation btnState = (JDRUnit.PlayerOperation)255;
    JDRUnit.PlayerOperation btnStateOnKey = (JDRUnit.PlayerOperation)255;
    Vector3 curDir = Vector3.zero;
    public BattleInputManager() { }
    public void Init(JDRGate gate)
    {
        this.gate = gate;
    }

    public void UpdateInput()
    {
        // Input is ignored while the main unit is dead.
        if (gate.GetMainUnitView().GetLocalState() == JDRUnit.State.Die)
        {
            return;
        }

        JDRUnit.PlayerOperation btn = (JDRUnit.PlayerOperation)255;

        // Only the first held key in the order Z, X, C, V, Space, D counts; holding Z and X gives
        // Operaion0.
        if (Input.GetKey(KeyCode.Z))
        {
            btn = JDRUnit.PlayerOperation.Operaion0;
        }
        else if (Input.GetKey(KeyCode.X))
        {
            btn = JDRUnit.PlayerOperation.Operaion1;
        }
        else if (Input.GetKey(KeyCode.C))
        {
            btn = JDRUnit.PlayerOperation.Operaion2;
        }
        else if (Input.GetKey(KeyCode.V))
        {
            btn = JDRUnit.PlayerOperation.Operaion3;
        }
        else if (Input.GetKey(KeyCode.Space))
        {
            btn = JDRUnit.PlayerOperation.Jump;
        }
        else if (Input.GetKey(KeyCode.D))
        {
            btn = JDRUnit.PlayerOperation.Evade;
        }

        // Only changes are forwarded, so holding a key sends one request, and letting it go sends
        // 255.
        if (btnStateOnKey != btn)
        {
            btnStateOnKey = btn;
            InputFromUI((int)btn);
        }
    }

    public void InputFromUI(int btn)
    {
        if (!CheckInputFromUI(btn))
            return;

        if (btnState != (JDRUnit.PlayerOperation)btn)
        {
                btnState = (JDRUnit.PlayerOperation)btn;
                XSingleton<WorldView>.Singleton.mainUnitView.btnState = btnState;
                gate.RequestOperation(btnState, GetCurOpDir());
        }
    }

    public Vector3 GetCurOpDir()
    {
        return curDir;
    }

    /// <summary>
    /// Sends the no-operation value even if btnState was already 255; it is skipped when the world
    /// view or its main unit is missing.
    /// </summary>
    public void ReleaseInputFromUI(int btn)
    {
        btnState = (JDRUnit.PlayerOperation)255;

        if(null == XSingleton<WorldView>.Singleton || null == XSingleton<WorldView>.Singleton.mainUnitView)
            return;
        
        XSingleton<WorldView>.Singleton.mainUnitView.btnState = btnState;
        gate.RequestOperation(btnState, GetCurOpDir());
    }

	public bool CheckInputFromUI(int btn)
	{
				return true;
	}

	void OnRequestUseSkill(int skillId)
	{
	}
}
