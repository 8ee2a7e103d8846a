// Stand-in for PlayMaker's FsmStateAction: OnEnter once, then OnUpdate each tick until Finish; Run and Tick let the host play an action.
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public abstract class FsmStateAction
	{
		public GameObject Owner { get; private set; }
		public bool Finished { get; private set; }

		public virtual void OnEnter() { }
		public virtual void OnUpdate() { }

		public void Finish() { Finished = true; }

		public void Run(GameObject owner)
		{
			Owner = owner;
			Finished = false;
			OnEnter();
		}

		// Returns whether the action still runs after this tick.
		public bool Tick()
		{
			if (!Finished) OnUpdate();
			return !Finished;
		}
	}
}
