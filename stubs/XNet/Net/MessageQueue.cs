// Stand-in for the XNet library (namespace XNet.Libs.Net): MessageQueue, a thread-safe queue one
// side fills with AddMessage and the other empties in one go with GetMessage.
using System.Collections.Generic;

namespace XNet.Libs.Net
{
	public class MessageQueue<T>
	{
		Queue<T> m_queue = new Queue<T>();
		readonly object m_lock = new object();

		public void AddMessage(T message)
		{
			lock (m_lock) m_queue.Enqueue(message);
		}

		/// <summary>Everything queued so far, oldest first; the queue starts empty again.</summary>
		public Queue<T> GetMessage()
		{
			lock (m_lock)
			{
				Queue<T> ret = m_queue;
				m_queue = new Queue<T>();
				return ret;
			}
		}
	}
}
