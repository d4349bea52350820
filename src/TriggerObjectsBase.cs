/*
 * Base for objects a Trigger can act on. Its Action does nothing unless overridden, as
 * TrapDoorBehaviour does.
 */
using UnityEngine;

public class TriggerObjectsBase : LCBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}

	public virtual void Action()
	{

	}
}
