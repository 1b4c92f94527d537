using UnityEngine;

/// <summary>
/// Base state for a state machine whose owner has type T. Every hook does nothing by default, so
/// subclasses override only the ones they need.
/// </summary>
public abstract class State<T>
{
	protected State() { }
	
	// Called once upon entering this state.
	public virtual void OnEnter(T p_owner) {}
	
	// Called once every frame.
	public virtual void Update(T p_owner) {}
	
	// Called once upon exiting this state.
	public virtual void OnExit(T p_owner) {}
}
