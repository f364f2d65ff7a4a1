/*
 * Handles the boss client's connection callbacks. When a join attempt finishes, it closes any
 * waiting page and clears the connect-waiting flag. It then marks the client connected on success,
 * or logs the error and shows a confirm message box on failure. Leaving the server clears the
 * connected flag.
 */
using Nettention.Proud;

using UnityEngine;



namespace FenviDex

{
	public class BossClientEventSink : ClientEventSink

	{

		public BossClientEventSink( NetClient Client ) : base( Client )

		{

		}



		//=====================================================================================

		public override void OnJoinServerComplete(ErrorInfo info, ByteArray replyFromServer)

		{

			if( PageWaiting.obj ) PageMgr.RemoveTop( true );

		

			// Cleared before the result is checked, so it is reset whether the join succeeded or
			// failed.
			m_IsConnectWaiting = false;



			if( info.errorType == ErrorType.ErrorType_Ok )

			{

				GameDebug.Log("[Boss] Succeed to connet server. My HostID = " + m_Client.GetLocalHostID() );

				m_IsConnected = true;

			}

			else

			{

				GameDebug.LogError("[Boss] Failed to connect server.\n" + info.errorType + " / " + info.detailType );

				if( PageMgr.obj != null )

				{

					if( PageLenusMatching.obj != null ) PageMgr.RemoveTop();

					PageMsgBox msgBox = PageMgr.AddMsgBox();

					msgBox.SetConfirm( STR.Get("UI24057"), null, false);

				}

			}

		}



		//=====================================================================================

		public override void OnLeaveServer(ErrorInfo errorInfo)

		{

			GameDebug.LogWarning("[Boss] <color='#ffffff'>OnLeaveServer.</color> " + errorInfo );

			m_IsConnected = false;

		}



	}

}
