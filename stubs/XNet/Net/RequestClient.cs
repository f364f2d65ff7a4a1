// Stand-in for the XNet library (namespace XNet.Libs.Net): RequestClient, a USocketClient that
// speaks 004_Proto messages. A request gets a number, the server's Reply carrying that number
// completes it; actions go out with their time; TaskMessages run the [ServerTask] handler
// classes RegAssembly found.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using Proto;
using XNet.Libs.Utility;

namespace XNet.Libs.Net
{
	public class RequestClient : USocketClient
	{
		/// <summary>A request and the answer it waits for.</summary>
		public class Request<TRequest, TResponse>
			where TRequest : class, ISerializerable, new()
			where TResponse : class, ISerializerable, new()
		{
			readonly RequestClient m_client;

			internal Request(RequestClient client)
			{
				m_client = client;
				RequestMessage = new TRequest();
			}

			public TRequest RequestMessage { get; private set; }

			/// <summary>Called in a later Update: true with the reply, or false with an empty reply when the link drops first.</summary>
			public Action<bool, TResponse> OnCompleted;

			public void SendRequest()
			{
				int id = ++m_client.m_lastRequestId;
				m_client.m_pending[id] = Complete;
				m_client.SendMessage(Packets.Request(id, RequestMessage));
			}

			void Complete(bool success, ISerializerable reply)
			{
				TResponse r = reply as TResponse;
				if (r == null)
				{
					success = false;
					r = new TResponse();
				}
				if (OnCompleted != null)
					OnCompleted(success, r);
			}
		}

		class TaskRunner
		{
			public object handler;
			public MethodInfo doTask;
		}

		int m_lastRequestId;
		readonly Dictionary<int, Action<bool, ISerializerable>> m_pending = new Dictionary<int, Action<bool, ISerializerable>>();
		readonly Dictionary<int, TaskRunner> m_tasks = new Dictionary<int, TaskRunner>();

		public RequestClient(IPAddress address, int port) : base(address, port) { }

		public Request<TRequest, TResponse> CreateRequest<TRequest, TResponse>()
			where TRequest : class, ISerializerable, new()
			where TResponse : class, ISerializerable, new()
		{
			return new Request<TRequest, TResponse>(this);
		}

		public Request<TRequest, TResponse> C<TRequest, TResponse>()
			where TRequest : class, ISerializerable, new()
			where TResponse : class, ISerializerable, new()
		{
			return CreateRequest<TRequest, TResponse>();
		}

		public void SendAction(ISerializerable action, float time)
		{
			SendMessage(Packets.Action(action, time));
		}

		/// <summary>
		/// Finds the classes marked [ServerTask(typeof(T))] with a DoTask(T) method and keeps one
		/// instance of each, keyed by T's message id.
		/// </summary>
		public void RegAssembly(Assembly assembly)
		{
			Type[] types;
			try { types = assembly.GetTypes(); }
			catch (ReflectionTypeLoadException e) { types = e.Types; }
			foreach (Type t in types)
			{
				if (t == null || t.IsAbstract) continue;
				foreach (object attr in t.GetCustomAttributes(false))
				{
					if (attr.GetType().Name != "ServerTaskAttribute") continue;
					PropertyInfo prop = attr.GetType().GetProperty("TaskType");
					Type taskType = prop != null ? prop.GetValue(attr, null) as Type : null;
					int index;
					MethodInfo doTask = t.GetMethod("DoTask", new Type[] { taskType ?? typeof(void) });
					if (taskType == null || doTask == null || !MessageHandleTypes.GetTypeIndex(taskType, out index))
					{
						Debuger.LogError("server task " + t + " has no usable task type");
						continue;
					}
					m_tasks[index] = new TaskRunner { handler = Activator.CreateInstance(t), doTask = doTask };
				}
			}
		}

		protected override void Receive(Message message)
		{
			if (message.Class == MessageClass.Reply)
			{
				int id;
				ISerializerable body = Packets.ReadCall(message, out id);
				Action<bool, ISerializerable> complete;
				if (m_pending.TryGetValue(id, out complete))
				{
					m_pending.Remove(id);
					complete(body != null, body);
				}
				else
					Debuger.DebugLog("reply to unknown request " + id);
				return;
			}
			TaskRunner runner;
			if (message.Class == MessageClass.TaskMessage && m_tasks.TryGetValue(message.Flag, out runner))
			{
				ISerializerable task;
				using (BinaryReader r = new BinaryReader(new MemoryStream(message.Content)))
					task = Packets.ReadBody(r, message.Flag);
				runner.doTask.Invoke(runner.handler, new object[] { task });
				return;
			}
			base.Receive(message);
		}

		/// <summary>Requests still waiting when the link drops complete unsuccessfully.</summary>
		protected override void OnDropped()
		{
			List<Action<bool, ISerializerable>> waiting = new List<Action<bool, ISerializerable>>(m_pending.Values);
			m_pending.Clear();
			foreach (Action<bool, ISerializerable> complete in waiting)
				complete(false, null);
		}
	}
}
