/*
 * Base for screens shown over the primary one. The flags given to the constructor become
 * defaultInvocation, which every trigger merges with its own codes. A screen must be linked to a
 * controller type before NavigatorServices.MEE shows it. Triggering an unlinked screen starts a
 * coroutine on MainThread.component that polls for the link and forwards the call once it appears,
 * or throws when polling runs out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.zalrotor.airong.error;
using com.zalrotor.airong.threads;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.ui.d2;

namespace com.zalrotor.domain.navigation
{
    public abstract class NonPrimaryScreen
    {
        /// <summary>
        /// Number of polls; with the 0.2 second wait this allows about 20 seconds before giving up.
        /// </summary>
        private const int WAIT_LINK_TIME = 100;

        internal readonly Invocation defaultInvocation;

        public readonly string id;
        public AssetController assetController { get; set; }
        public Type screenController { get; set; }

        private bool isLinked;
        
        private readonly Queue<TriggerParams> paramsQueue = new Queue<TriggerParams>();

        private static WaitForSeconds Wait => new WaitForSeconds(0.2f);

        private struct TriggerParams
        {
            public int[] Props;
            public Carry Carry;
        }

        protected NonPrimaryScreen(string id, params int[] props)
        {
            this.id = id;
            // Unsupported codes throw here, at construction, through the Invocation constructor.
            defaultInvocation = new Invocation(props);
        }

        public void link(Type screenController, AssetController assetController)
        {
            // Linking again to the same controller type is allowed and only replaces the asset
            // controller; a different type throws. This check runs first, so passing null to a
            // screen that is already linked reports "already linked".
            if (this.screenController != null && this.screenController != screenController)
                throw new ZalrotorException("already linked to a controller");

            if (screenController == null)
                throw new ZalrotorException("null controller");

            this.screenController = screenController;
            this.assetController = assetController;
            isLinked = true;
        }

        public void trigger(Carry carry, params int[] props)
        {
            // When the screen is unlinked, the call returns at once and the request completes
            // later inside the coroutine.
            if (isLinked) NavigatorServices.MEE.trigger(this, new Invocation(props), carry);
            else MainThread.component.StartCoroutine(TryTrigger(carry, props));
        }

        public void trigger(Carry carry = null)
        {
            if (isLinked) NavigatorServices.MEE.trigger(this, new Invocation(), carry);
            else MainThread.component.StartCoroutine(TryTrigger(carry));
        }

        public void trigger(params int[] props)
        {
            if (isLinked) NavigatorServices.MEE.trigger(this, new Invocation(props));
            else MainThread.component.StartCoroutine(TryTrigger( props));
        }

        private void DoTrigger()
        {
            // Each coroutine enqueues exactly one entry just before calling this, so the entry
            // dequeued here is its own.
            TriggerParams param = paramsQueue.Dequeue();
            // The overload is chosen by which fields are set. When props is null, the carry, which
            // may also be null, goes with an empty Invocation.
            if (param.Carry != null && param.Props != null)
                NavigatorServices.MEE.trigger(this, new Invocation(param.Props), param.Carry);
            else if (param.Props != null)
                NavigatorServices.MEE.trigger(this, new Invocation(param.Props));
            else
                NavigatorServices.MEE.trigger(this, new Invocation(), param.Carry);
        }

        private IEnumerator TryTrigger(Carry carry, params int[] props)
        {
            for (int i = 0; i < WAIT_LINK_TIME; i++)
            {
                // The wait comes before the check, so the first link check happens 0.2 seconds
                // after the call.
                yield return Wait;

                if (!isLinked) continue;
                paramsQueue.Enqueue(new TriggerParams {Carry = carry, Props = props});
                DoTrigger();
                yield break;
            }

            // Raised when the coroutine resumes for the last time, not to the caller of trigger,
            // which returned long before.
            throw new ZalrotorException("unlinked screen called: " + screenController);
        }

        private IEnumerator TryTrigger(Carry carry)
        {
            for (int i = 0; i < WAIT_LINK_TIME; i++)
            {
                yield return Wait;

                if (!isLinked) continue;

                paramsQueue.Enqueue(new TriggerParams {Carry = carry, Props = null});
                DoTrigger();
                yield break;
            }

            throw new ZalrotorException("unlinked screen called: " + screenController);
        }

        private IEnumerator TryTrigger(params int[] props)
        {
            for (int i = 0; i < WAIT_LINK_TIME; i++)
            {
                yield return Wait;

                if (!isLinked) continue;
                paramsQueue.Enqueue(new TriggerParams {Carry = null, Props = props});
                DoTrigger();
                yield break;
            }

            throw new ZalrotorException("unlinked screen called: " + screenController);
        }
    }
}
