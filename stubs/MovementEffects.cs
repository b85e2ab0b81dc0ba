// Stands in for MEC (MovementEffects.Timing): IEnumerator<float> coroutines whose yield is the game time to resume at.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MovementEffects
{
	public class Timing : MonoBehaviour
	{
		class Routine
		{
			public IEnumerator<float> steps;
			public float resumeAt;
			public WWW www;
		}

		static Timing instance;
		static WWW waitingFor;
		readonly List<Routine> routines = new List<Routine>();

		public static IEnumerator<float> RunCoroutine(IEnumerator<float> coroutine)
		{
			if (instance == null)
			{
				instance = new GameObject("Timing").AddComponent<Timing>();
				DontDestroyOnLoad(instance.gameObject);
			}
			var r = new Routine { steps = coroutine };
			if (Step(r))
				instance.routines.Add(r);
			return coroutine;
		}

		public static float WaitForSeconds(float waitTime)
		{
			return Time.time + waitTime;
		}

		public static float WaitUntilDone(WWW wwwObject)
		{
			waitingFor = wwwObject;
			return float.NaN;
		}

		// Runs one step; false when the coroutine has ended (or failed).
		static bool Step(Routine r)
		{
			waitingFor = null;
			try
			{
				if (!r.steps.MoveNext())
					return false;
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				return false;
			}
			r.resumeAt = r.steps.Current;
			r.www = float.IsNaN(r.resumeAt) ? waitingFor : null;
			return true;
		}

		void Update()
		{
			foreach (Routine r in routines.ToArray())
				if ((r.www != null ? r.www.isDone : Time.time >= r.resumeAt) && !Step(r))
					routines.Remove(r);
		}
	}
}
