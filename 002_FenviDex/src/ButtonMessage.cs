/*
 * Pairs a button with a child "Text" label. Awake caches both and adds OnSendMessage as a click
 * listener. Each SetMessageType call adds another listener, so the listeners pile up.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonMessage : MonoBehaviour
{
	Button		m_btnBase;
	Text		m_txtMessage;

	public void SetMessageType( string msg, UnityEngine.Events.UnityAction call )
	{	
		m_btnBase.onClick.AddListener(call);
		m_txtMessage.text = msg;
	}

	protected void _RefreshUI()
	{
	}

	protected void OnSendMessage()
	{
	}

	protected void Start()
	{
		_RefreshUI();
	}

	protected void Awake()
	{
		m_btnBase		= GetComponent<Button>();
		m_txtMessage	= transform.FindChild( "Text" ).GetComponent<Text>();

		m_btnBase.onClick.AddListener( () =>
		{
			OnSendMessage();
		});
	}
}
