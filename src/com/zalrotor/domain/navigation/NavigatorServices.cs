/*
 * Keeps at most one secondary screen and one popup on show, each held as an Invocation, with a
 * FIFO queue of waiting invocations for each kind. A trigger call merges the caller's flags and
 * Carry with the screen's defaultInvocation, then routes by the screen's type. If the slot is free
 * it is filled and triggerIntern shows the screen; if it is taken, a high-priority invocation
 * takes over and any other waits in the queue. The release methods empty the slot and start the
 * next queued invocation. Subclasses do the actual showing, releasing and primary loading.
 */
using System.Collections.Generic;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.threads;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.remoting;
using com.zalrotor.domain.ui.d2;

using UnityEngine;

namespace com.zalrotor.domain.navigation
{
    public abstract class NavigatorServices
    {
        public PrimaryScreen Primary { get; protected set; }
        public LoaderScreen Loader { get; protected set; }
        public Invocation Secondary { get; protected set; }
        public Invocation Popup { get; protected set; }

        protected readonly Queue<Invocation> secondaryQueue = new Queue<Invocation>();
        protected readonly Queue<Invocation> popupQueue = new Queue<Invocation>();
        
        /// <summary>
        /// Must be set before any NonPrimaryScreen triggers, because those calls go through it.
        /// </summary>
        public static NavigatorServices MEE;
        
        public void notifyActivation()
        {
            LoginDataSource.ME.Send(new AppActivate());
        }
        
        public void notifyDeactivation()
        {
        }

        public abstract void reload();
        public  abstract void load(PrimaryScreen primary);
        
        public abstract void triggerLoad(LoaderScreen load);
        public abstract void releaseLoad();
        public abstract void tryReleaseLoad();

        protected abstract void triggerIntern(Invocation invocation);

        protected void trigger(Invocation invocation, System.Type classType)
        {
            // Types are compared with ==, so only the exact SecondaryScreen and PopupScreen types
            // match; any other type, subclasses included, is only logged.
            if (classType == typeof(SecondaryScreen))
            {
                if (Secondary != null)
                {
                    // The displaced invocation is not put back in the queue, and queued
                    // invocations keep waiting behind the new one.
                    if (invocation.highPriority)
                    {
                        releaseInternSecondary();
                        Resources.UnloadUnusedAssets();
                        System.GC.Collect();
                        Secondary = invocation;
                        triggerIntern(invocation);
                    }
                    else
                    {
                        // Example: with A on show, triggering B and then C without HIGH_PRIORITY
                        // queues B then C; releasing A shows B, and releasing B shows C.
                        enqueue(invocation, secondaryQueue);
                    }
                }
                else
                {
                    Secondary = invocation;
                    triggerIntern(invocation);
                }
            }
            else if (classType == typeof(PopupScreen))
            {
                if (Popup != null)
                {
                    if (invocation.highPriority)
                    {
                        releaseInternPopup();
                        Resources.UnloadUnusedAssets();
                        System.GC.Collect();
                        Popup = invocation;
                        triggerIntern(invocation);
                    }
                    else
                    {
                        enqueue(invocation, popupQueue);
                    }
                }
                else
                {
                    Popup = invocation;
                    triggerIntern(invocation);
                }
            }
            else
            {
                Utils.logError("classType: " + classType, true);
            }
        }

        internal void trigger( NonPrimaryScreen secondary, Invocation ainvocation, Carry carry = null)
        {
            // The merged invocation, not ainvocation itself, is what gets stored in Secondary or
            // Popup or placed in a queue.
            trigger(ainvocation.merge(secondary, secondary.defaultInvocation, carry), secondary.GetType());
        }

        public void trigger(NonPrimaryScreen secondary, Carry carry = null)
        {
            // Passing no codes leaves the screen's default flags alone to decide.
            trigger(secondary, new Invocation(), carry);
        }
        
        public void trigger(NonPrimaryScreen secondary, Carry carry = null, params int[] props)
        {
            trigger(secondary, new Invocation(props), carry);
        }

        public void trigger(NonPrimaryScreen secondary, params int[] props)
        {
            trigger(secondary, new Invocation(props));
        }

        protected abstract void releaseInternSecondary();
        protected abstract void releaseInternPopup();
        
        public void releaseSecondary(NonPrimaryScreen secondary = null)
        {
            // Only the screen currently on show is released, compared by reference. A null
            // argument, which is the default, returns at once, and so does a screen that is merely
            // queued.
            if (secondary == null || Secondary == null || secondary != Secondary?.Screen) return;
            secondary = null;
            Secondary = null;
            releaseInternSecondary();
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            // Secondary is already null at this point, so the dequeued invocation is shown at once
            // instead of being queued again.
            dequeue(secondaryQueue, typeof(SecondaryScreen));
        }
        
        public void releasePopup(NonPrimaryScreen popup = null)
        {
            if (popup == null || Popup == null || popup != Popup?.Screen) return;
            popup = null;
            // Same steps as releaseSecondary, applied to the popup slot, but without the forced
            // garbage collection.
            Popup = null;
            releaseInternPopup();
            Resources.UnloadUnusedAssets();
            dequeue(popupQueue, typeof(PopupScreen));
        }

        private void enqueue(Invocation invocation, Queue<Invocation> current)
        {
            current.Enqueue(invocation);
        }

        private void dequeue(Queue<Invocation> current, System.Type classType)
        {
            // Only one invocation is taken; the rest wait for the next release.
            if (current.Count > 0)
            {
                trigger(current.Dequeue(), classType);
            }
        }
    }
}
