/*
 * Decodes battle notifications from the server and forwards them to the gate as a list of
 * serializable bodies with a frame number. A single-body message takes its type index from Flag
 * and is passed with frame -1. A batch message takes its frame from Flag and holds several typed
 * bodies.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using XNet;
using XNet.Libs.Net;
using Proto;

using System.IO;

public class BattleNotifyHandler : ServerMessageHandler
{
	private RemoteGate Gate;
	
	public BattleNotifyHandler(RemoteGate gate)
	{
		Gate = gate;
	}
	
	public override void Handle(Message message)
	{
		switch(message.Class)
		{
			case MessageClass.ComputerRemote:
				Type type = MessageHandleTypes.GetTypeByIndex(message.Flag);
				ISerializerable body;
							
				using(MemoryStream tempStream = new MemoryStream(message.Content))
				using(BinaryReader tempReader = new BinaryReader(tempStream))
				{
					body = Activator.CreateInstance(type) as ISerializerable;
					body.ParseFormBinary(tempReader);
				}	
				Gate.ProcessFrameNotify(-1, new List<ISerializerable>(){body});
				break;

            case MessageClass.ComputerBatchRemote:
                List<ISerializerable> notifys = new List<ISerializerable>();
                int frame = message.Flag;
				
				using(MemoryStream tempStream = new MemoryStream(message.Content))
				using(BinaryReader tempReader = new BinaryReader(tempStream))
				{
                    // Batch layout is an int32 count, then for each body an int32 type index and
                    // the body bytes. Each ParseFormBinary must stop exactly at the next index.
                    int bodyCount = tempReader.ReadInt32();
					while(bodyCount-- > 0)
					{
						Type bodyType = MessageHandleTypes.GetTypeByIndex(tempReader.ReadInt32());
						ISerializerable batchBody = Activator.CreateInstance(bodyType) as ISerializerable;
						batchBody.ParseFormBinary(tempReader);
						notifys.Add(batchBody);
					}
				}
				Gate.ProcessFrameNotify(frame, notifys);
				
                break;

			default:
				break;
		}
	}
}
