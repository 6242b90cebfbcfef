/*
 * Queues subscribe, unsubscribe and fire requests for a fixed set of events and runs them one at a
 * time in arrival order. Each event maps to a multicast callback that starts with a no-op.
 * Callbacks registered as global are also kept in a side list, so DestroyAllSceneEvent strips
 * every other callback. Requests made from inside a running callback wait behind it instead of
 * running nested, and exceptions are logged rather than propagated.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
namespace SFramework
{
	public static class SEventManager
	{
		public enum EVENT
		{
			BEGIN,
			UPDATE_PROGRESS,
			END
		}
		/// <summary>
		/// Only events strictly between BEGIN and END get a key, which with this enum is just
		/// UPDATE_PROGRESS. Using BEGIN or END throws KeyNotFoundException inside the queued
		/// action, where it is logged.
		/// </summary>
		private static Dictionary<SEventManager.EVENT, SEventManager.EventCallbackDelegate> m_mapSceneEventList;
		/// <summary>
		/// These callbacks survive DestroyAllSceneEvent and are matched by delegate equality.
		/// </summary>
		private static List<SEventManager.EventCallbackDelegate> m_SceneEventList;
		public delegate void EventCallbackDelegate(SEventManager.EVENT ev, object[] args);
		/// <summary>
		/// Pending requests, where index 0 is the one currently running.
		/// </summary>
		private static List<Action> m_EventActionList;
		static SEventManager()
		{
			SEventManager.m_mapSceneEventList = new Dictionary<SEventManager.EVENT, SEventManager.EventCallbackDelegate>();
			for (SEventManager.EVENT ev = SEventManager.EVENT.BEGIN + 1; ev < SEventManager.EVENT.END; ev++)
			{
				// Seeding each entry with the no-op keeps it non-null, so GetInvocationList always
				// has something to return.
				SEventManager.m_mapSceneEventList[ev] = new SEventManager.EventCallbackDelegate(SEventManager.EmptyCallback);
			}
			SEventManager.m_SceneEventList = new List<SEventManager.EventCallbackDelegate>();
			// Listing the no-op here makes DestroyAllSceneEvent keep it.
			SEventManager.m_SceneEventList.Add(new SEventManager.EventCallbackDelegate(SEventManager.EmptyCallback));
			SEventManager.m_EventActionList = new List<Action>();
		}
		private static void EmptyCallback(SEventManager.EVENT ev, object[] args)
		{
		}
		public static void DestroyAllSceneEvent()
		{
			Delegate[] array = null;
			for (SEventManager.EVENT ev = SEventManager.EVENT.BEGIN + 1; ev < SEventManager.EVENT.END; ev++)
			{
				SEventManager.EventCallbackDelegate eventCallbackDelegate = SEventManager.m_mapSceneEventList[ev];
				array = eventCallbackDelegate.GetInvocationList();
				for (int i = 0; i < array.Length; i++)
				{
					Delegate callback = array[i];
					if (!SEventManager.m_SceneEventList.Contains(callback as SEventManager.EventCallbackDelegate))
					{
						SEventManager.m_mapSceneEventList[ev] = (SEventManager.EventCallbackDelegate)Delegate.Remove(SEventManager.m_mapSceneEventList[ev], callback as SEventManager.EventCallbackDelegate);
					}
				}
			}
		}
		public static void RegisterGlobalEvent(SEventManager.EVENT eEvent, SEventManager.EventCallbackDelegate callback)
		{
			SEventManager.m_EventActionList.Add(delegate
			{
				SEventManager.m_mapSceneEventList[eEvent] = (SEventManager.EventCallbackDelegate)Delegate.Combine(SEventManager.m_mapSceneEventList[eEvent], callback);
				SEventManager.m_SceneEventList.Add(callback);
			});
			SEventManager.ProcessActionList();
		}
		public static void RegisterEvent(SEventManager.EVENT eEvent, SEventManager.EventCallbackDelegate callback)
		{
			SEventManager.m_EventActionList.Add(delegate
			{
				SEventManager.m_mapSceneEventList[eEvent] = (SEventManager.EventCallbackDelegate)Delegate.Combine(SEventManager.m_mapSceneEventList[eEvent], callback);
			});
			SEventManager.ProcessActionList();
		}
		public static void UnregisterEvent(SEventManager.EVENT eEvent, SEventManager.EventCallbackDelegate callback)
		{
			SEventManager.m_EventActionList.Add(delegate
			{
				SEventManager.m_mapSceneEventList[eEvent] = (SEventManager.EventCallbackDelegate)Delegate.Remove(SEventManager.m_mapSceneEventList[eEvent], callback);
				SEventManager.m_SceneEventList.Remove(callback);
			});
			SEventManager.ProcessActionList();
		}
		private static void ProcessActionList()
		{
			// More than one pending item means a loop further up the stack is already draining the
			// queue. For example, a callback that fires another event raises the count to 2, so
			// this call returns and the outer loop runs that event after the current one ends.
			if (SEventManager.m_EventActionList.Count > 1)
			{
				return;
			}
			while (SEventManager.m_EventActionList.Count > 0)
			{
				Action action;
				try
				{
					action = SEventManager.m_EventActionList[0];
					action();
				}
				catch (Exception ex)
				{
					Debug.LogError(string.Format("ProcessAction Error:" + ex.StackTrace));
				}
				finally
				{
					// Removing only after the action runs keeps the count at 1 or more during it,
					// which the check above depends on.
					SEventManager.m_EventActionList.RemoveAt(0);
				}
			}
		}
		private static void ProcessEvent(SEventManager.EVENT ev, object[] args)
		{
			// This is a snapshot, so callbacks added or removed during dispatch do not affect this
			// round.
			Delegate[] array = SEventManager.m_mapSceneEventList[ev].GetInvocationList();
			for (int i = 0; i < array.Length; i++)
			{
				SEventManager.EventCallbackDelegate eventCallbackDelegate = (SEventManager.EventCallbackDelegate)array[i];
				try
				{
					eventCallbackDelegate(ev, args);
				}
				catch (Exception ex)
				{
					Debug.LogError(string.Format("ProcessEvent {0} Message:{1} Error:{2}", ev.ToString(), ex.Message, ex.StackTrace));
				}
			}
		}
		public static void FireEvent(SEventManager.EVENT ev, params object[] args)
		{
			SEventManager.m_EventActionList.Add(delegate
			{
				SEventManager.ProcessEvent(ev, args);
			});
			SEventManager.ProcessActionList();
		}
	}
}
