/*
 * Maps integer event ids to handler delegates that subclasses register in InitializeJEvtMapper.
 * JEvtMapper only looks handlers up. The two queued variants let any thread push events under a
 * lock, and EvtTick then swaps the waiting queue with the processing queue and dispatches each
 * event, gathering error text into a caller-supplied list. JEvtMapperQueError handlers return a
 * JError that is also reported; JEvtMapperQueVoid handlers return nothing, so only missing
 * handlers and exceptions are reported.
 */
using System;
using System.Collections.Generic;

namespace UtilSys
{
    public abstract class JEvtMapper
	{
        //回调函数定义
        protected delegate JEvtSys.JError EvtFun(JEvtSys.JEvent jEvt);
        /// <summary>
        /// Keyed by event id; each id holds at most one handler, as Dictionary keys are unique.
        /// </summary>
        protected Dictionary<int, EvtFun> m_jevtMapper = new Dictionary<int, EvtFun>();
        
        //子类在构造中调用
        protected JEvtMapper(){ 
			// The abstract override runs from the base constructor, after derived field
			// initializers but before the derived constructor body, so registration must not
			// depend on fields set in that body.
			InitializeJEvtMapper(); 
        }

		//子类必须实现
		protected abstract void InitializeJEvtMapper();

		public bool IsRegistered(int nEvtID)
		{
            return m_jevtMapper.ContainsKey(nEvtID);
		}
		/// <summary>
		/// Returns null for an unregistered id, so callers must check before invoking.
		/// </summary>
		protected EvtFun GetEvtHandler(int nEvtID)
		{
            EvtFun evtFun;
			if (m_jevtMapper.TryGetValue(nEvtID, out evtFun))
			{
				return evtFun;
			}
			return null;
		}

        //是否显示Error MessageBox
        public bool IsCanShowErrorMsg(int m_eEventID)
        {
            // Every id shows the error box except the single id listed in the switch, which
            // returns false.
            bool bShowError = true;
            switch ((int)m_eEventID)
            {
                case 197:
                    bShowError = false;
                    break;
            }
            return bShowError;
        }
	};

    public abstract class JEvtMapperQueError
    {
        //回调函数定义
        protected delegate JEvtSys.JError EvtFun(JEvtSys.JEvent jEvt);
        protected Dictionary<int, EvtFun> m_jevtMapper = new Dictionary<int, EvtFun>();
        /// <summary>
        /// The lock guards only the queue swap and the enqueue; m_queWait collects new events while
        /// m_queProcess is being drained.
        /// </summary>
        protected object m_lockObject = new object();
        protected Queue<JEvtSys.JEvent> m_queProcess = new Queue<JEvtSys.JEvent>();
        protected Queue<JEvtSys.JEvent> m_queWait = new Queue<JEvtSys.JEvent>();

        protected JEvtMapperQueError()
        {
            InitializeJEvtMapper();
        }

        //子类必须实现
        protected abstract void InitializeJEvtMapper();

        public bool IsRegistered(int nEvtID)
        {
            return m_jevtMapper.ContainsKey(nEvtID);
        }

        /// <summary>
        /// Returns the handler's JError, or eFRET_OK when no handler exists or it throws; in those
        /// two cases the problem is reported only through strError.
        /// </summary>
        protected JEvtSys.JError DispatchEvent(JEvtSys.JEvent jEvt, ref string strError)
        {
            JEvtSys.JError eError = JEvtSys.JError.eFRET_OK;
            try
            {
                EvtFun evtFun = GetEvtHandler((int)jEvt.m_eEventID);
                if (evtFun != null)
                {
                    eError = evtFun(jEvt);
                }
                else
                {
                    strError = GetType() + " DispatchEvent null : " + jEvt.m_eEventID.ToString();
                }
            }
            catch (Exception ex)
            {
                strError = GetType() + " DispatchEvent Exception : " + ex.ToString();
            }
            return eError;
        }

        /// <summary>
        /// The swap under the lock hands all waiting events to the processing queue in one step,
        /// and the drain then runs outside the lock, so producers are not blocked by handlers. Only
        /// one caller at a time should run EvtTick, because the drain itself is unlocked.
        /// </summary>
        protected void EvtTick(ref List<string> listError)
        {
            Queue<JEvtSys.JEvent> queTemp;
            lock (m_lockObject)
            {
                queTemp = m_queProcess;
                m_queProcess = m_queWait;
                m_queWait = queTemp;
            }
            // Events pushed while this loop runs land in the other queue and are handled on the
            // next tick. A single event can add two entries: one for a non-OK result and one for
            // strError.
            while (m_queProcess.Count != 0)
            {
                JEvtSys.JEvent jEvt = m_queProcess.Dequeue();
                try
                {
                    string strError = string.Empty;
                    JEvtSys.JError eError = DispatchEvent(jEvt, ref strError);
                    if (eError != JEvtSys.JError.eFRET_OK)
                    {
                        listError.Add(GetType() + " Dispatch Error : " + jEvt.m_eEventID.ToString() + " " + eError.ToString());
                    }
                    // Only non-empty messages are added; the initial empty string is skipped.
                    if (strError.Length > 1)
                    {
                        listError.Add(strError);
                    }
                }
                catch (Exception ex)
                {
                    listError.Add(GetType() + " Exception : " + ex.ToString());
                }
            }
        }

        protected EvtFun GetEvtHandler(int nEvtID)
        {
            EvtFun evtFun;
            if (m_jevtMapper.TryGetValue(nEvtID, out evtFun))
            {
                return evtFun;
            }
            return null;
        }

        /// <summary>
        /// Can be called from any thread; the event waits until the next EvtTick swap.
        /// </summary>
        protected void PushMapperEvt(JEvtSys.JEvent jEvt)
        {
            lock (m_lockObject)
            {
                m_queWait.Enqueue(jEvt);
            }
        }
    };

    /// <summary>
    /// Same queue and swap scheme as JEvtMapperQueError, but handlers return void.
    /// </summary>
    public abstract class JEvtMapperQueVoid
    {
        //回调函数定义
        protected delegate void EvtFun(JEvtSys.JEvent jEvt);
        protected Dictionary<int, EvtFun> m_jevtMapper = new Dictionary<int, EvtFun>();
        protected object m_lockObject = new object();
        protected Queue<JEvtSys.JEvent> m_queProcess = new Queue<JEvtSys.JEvent>();
        protected Queue<JEvtSys.JEvent> m_queWait = new Queue<JEvtSys.JEvent>();

        protected JEvtMapperQueVoid()
        {
            InitializeJEvtMapper();
        }

        //子类必须实现
        protected abstract void InitializeJEvtMapper();

        public bool IsRegistered(int nEvtID)
        {
            return m_jevtMapper.ContainsKey(nEvtID);
        }

        /// <summary>
        /// With no return value, a missing handler or a thrown exception is reported only through
        /// strError.
        /// </summary>
        protected void DispatchEvent(JEvtSys.JEvent jEvt, ref string strError)
        {
            try
            {
                EvtFun evtFun = GetEvtHandler((int)jEvt.m_eEventID);
                if (evtFun != null)
                {
                    evtFun(jEvt);
                }
                else
                {
                    strError = GetType() + " DispatchEvent null : " + jEvt.m_eEventID.ToString();
                }
            }
            catch (Exception ex)
            {
                strError = GetType() + " DispatchEvent Exception : " + ex.ToString();
            }
        }

        protected void EvtTick(ref List<string> listError)
        {
            Queue<JEvtSys.JEvent> queTemp;
            lock (m_lockObject)
            {
                queTemp = m_queProcess;
                m_queProcess = m_queWait;
                m_queWait = queTemp;
            }
            while (m_queProcess.Count != 0)
            {
                JEvtSys.JEvent jEvt = m_queProcess.Dequeue();
                try
                {
                    string strError = string.Empty;
                    DispatchEvent(jEvt, ref strError);
                    if (strError.Length > 1)
                    {
                        listError.Add(strError);
                    }
                }
                catch (Exception ex)
                {
                    listError.Add(GetType() + " Exception : " + ex.ToString());
                }
            }
        }

        protected EvtFun GetEvtHandler(int nEvtID)
        {
            EvtFun evtFun;
            if (m_jevtMapper.TryGetValue(nEvtID, out evtFun))
            {
                return evtFun;
            }
            return null;
        }

        protected void PushMapperEvt(JEvtSys.JEvent jEvt)
        {
            lock (m_lockObject)
            {
                m_queWait.Enqueue(jEvt);
            }
        }
    };
}
