/*
 * Sets up a GState for the world: it binds a view and builds the WorldPerception from it. At
 * OnInit it starts the perception and then hands the state to the loader.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Proto;
using TalnoTec.IXRANOWorld.Elements;
using EngineCore;
using EngineCore.Simulater;
using FastBuf;

namespace TalnoTec.IXRANOWorld.States
{
    public class WorldState:GState
    {
        public IWorldView View { get; private set; }

        public Action<List<BattleResult>> CompleteAllCallBack;

        public Action<byte> CompleteNodeCallBack;

        private IStateLoader loader;

        public WorldState(IWorldView view,IStateLoader loader)
        {
            Init(view);
            SetLoader(loader);
        }

        /// <summary>
        /// Leaves View, Perception and the loader unset, so Init and SetLoader must both run before
        /// OnInit, which uses all three.
        /// </summary>
        public WorldState()
        {

        }

        public void Init(IWorldView view)
        {
            View = view;
            Perception = new WorldPerception(this, View.CreatePerView());
        }

        public void SetLoader(IStateLoader loader)
        {
            this.loader = loader;
        }

        protected override void OnInit()
        {
            base.OnInit();
            var p = Perception as WorldPerception;
            p.DoStart();
            loader.OnInit(this);
        }

        /// <summary>
        /// Drops the callbacks and the loader but keeps View and Perception, so a reused state
        /// needs SetLoader again before its next OnInit.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            CompleteAllCallBack = null;
            CompleteNodeCallBack = null;
            loader = null;
        }
    }
}
