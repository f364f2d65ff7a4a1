/*
 * A simulation object paired with a view of type T. SetView copies the object's Index to the view,
 * and joining or leaving the world is passed on to the view with that index. When pooled, PoolInit
 * takes the view from the second parameter, and PoolClear clears the view's cache and drops it.
 */
using TalnoTec.IXRANOWorld.States;
using System;
using EngineCore.Simulater;

namespace TalnoTec.IXRANOWorld.Elements
{
    public class VisableElement<T> : GObject where T : class, IVisableElementView
    {
        internal VisableElement(GControllor controllor, T ElementView) :base(controllor) 
        {
            SetView(ElementView);
        }

        internal VisableElement() : base() { }

        public void SetView(T view)
        {
            ElementView = view;
            ElementView.Index = this.Index;
        }
        
        public T ElementView { get; protected set; }

        protected override void OnExitState()
        {
            base.OnExitState();
            ElementView.OnExitWorld(Index);
        }
        protected override void OnJoinState()
        {
            base.OnJoinState();
            ElementView.OnJoinWorld(Index);
            // The view gets its back-reference only on joining, after OnJoinWorld has run.
            ElementView.SetWorldElement(this);
        }
        public override void PoolClear()
        {
            base.PoolClear();
            if (ElementView != null)
            {
                ElementView.CacheClear();
                ElementView = null;
            }

        }

        public override void PoolInit(params object[] paras)
        {
            base.PoolInit(paras);
            // paras[1] must be a T or the cast throws; the base class receives all parameters.
            SetView((T)paras[1]);
        }
    }
}
