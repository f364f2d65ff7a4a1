// Stand-in for the XNet library (namespace XNet.Libs.Net): the message every XNet link carries,
// its classes, the handler base class, the event arguments, and Packets, which packs and
// unpacks 004_Proto messages ([MessageHandle] type ids, ToBinary/ParseFormBinary) for both
// client and server.
using System;
using System.Collections.Generic;
using System.IO;
using Proto;

namespace XNet.Libs.Net
{
	/// <summary>
	/// What a message is. The battle server pushes two classes: ComputerRemote (one notify, Flag is
	/// its type id) and ComputerBatchRemote (a frame's notifies, Flag is the frame). The gates
	/// register BattleNotifyHandler under two generations of names for these same two classes:
	/// NOTIFY/NotifyMessage and RESPONSE/LogicMessage.
	/// </summary>
	public enum MessageClass : byte
	{
		Ping = 1,
		Request = 2,
		Reply = 3,
		Action = 4,
		ComputerRemote = 5,
		NotifyMessage = ComputerRemote,
		NOTIFY = ComputerRemote,
		ComputerBatchRemote = 6,
		LogicMessage = ComputerBatchRemote,
		RESPONSE = ComputerBatchRemote,
		TaskMessage = 7,
		LongConMsg = 8,
	}

	public class Message
	{
		public MessageClass Class;
		public int Flag;
		/// <summary>Byte count of Content.</summary>
		public int Size;
		public byte[] Content = new byte[0];
	}

	public abstract class ServerMessageHandler
	{
		public abstract void Handle(Message message);

		/// <summary>Called once per client Update.</summary>
		public virtual void Update() { }
	}

	public class ConnectCommpletedArgs : EventArgs
	{
		public bool Success;
	}

	public class PingCompletedArgs : EventArgs
	{
		public float DelayMillisecond;
	}

	/// <summary>Packs 004_Proto messages into XNet messages and back.</summary>
	public static class Packets
	{
		public static int TypeIndex(ISerializerable body)
		{
			int index;
			if (!MessageHandleTypes.GetTypeIndex(body.GetType(), out index))
				throw new ArgumentException(body.GetType() + " has no MessageHandle id");
			return index;
		}

		static byte[] Pack(Action<BinaryWriter> write)
		{
			using (MemoryStream ms = new MemoryStream())
			using (BinaryWriter w = new BinaryWriter(ms))
			{
				write(w);
				w.Flush();
				return ms.ToArray();
			}
		}

		static Message Make(MessageClass cls, int flag, byte[] content)
		{
			return new Message { Class = cls, Flag = flag, Size = content.Length, Content = content };
		}

		/// <summary>Reads one body of the type the id names; null when the id is unknown.</summary>
		public static ISerializerable ReadBody(BinaryReader reader, int typeIndex)
		{
			Type type = MessageHandleTypes.GetTypeByIndex(typeIndex);
			if (type == null) return null;
			ISerializerable body = Activator.CreateInstance(type) as ISerializerable;
			body.ParseFormBinary(reader);
			return body;
		}

		/// <summary>Request and Reply: Flag is the body's type id, Content the request number then the body.</summary>
		public static Message Request(int requestId, ISerializerable body)
		{
			return Make(MessageClass.Request, TypeIndex(body), Pack(w => { w.Write(requestId); body.ToBinary(w); }));
		}

		public static Message Reply(int requestId, ISerializerable body)
		{
			return Make(MessageClass.Reply, TypeIndex(body), Pack(w => { w.Write(requestId); body.ToBinary(w); }));
		}

		/// <summary>Reads the request number and body of a Request or Reply.</summary>
		public static ISerializerable ReadCall(Message message, out int requestId)
		{
			using (BinaryReader r = new BinaryReader(new MemoryStream(message.Content)))
			{
				requestId = r.ReadInt32();
				return ReadBody(r, message.Flag);
			}
		}

		/// <summary>Action: Flag is the type id, Content the time then the body.</summary>
		public static Message Action(ISerializerable action, float time)
		{
			return Make(MessageClass.Action, TypeIndex(action), Pack(w => { w.Write(time); action.ToBinary(w); }));
		}

		public static ISerializerable ReadAction(Message message, out float time)
		{
			using (BinaryReader r = new BinaryReader(new MemoryStream(message.Content)))
			{
				time = r.ReadSingle();
				return ReadBody(r, message.Flag);
			}
		}

		/// <summary>ComputerBatchRemote: Flag is the frame, Content a count then (type id, body) pairs.</summary>
		public static Message NotifyBatch(int frame, IList<ISerializerable> notifies)
		{
			return Make(MessageClass.ComputerBatchRemote, frame, Pack(w =>
			{
				w.Write(notifies.Count);
				foreach (ISerializerable n in notifies)
				{
					w.Write(TypeIndex(n));
					n.ToBinary(w);
				}
			}));
		}

		/// <summary>TaskMessage for a [ServerTask] handler: Flag is the type id, Content the body.</summary>
		public static Message Task(ISerializerable task)
		{
			return Make(MessageClass.TaskMessage, TypeIndex(task), Pack(w => task.ToBinary(w)));
		}

		public static Message Ping(long stampTicks)
		{
			return Make(MessageClass.Ping, 0, BitConverter.GetBytes(stampTicks));
		}
	}
}
