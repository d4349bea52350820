/*
 * A switch. Each use calls Action on the TriggerObjectsBase of its target and turns the lever by
 * 90°, alternating direction.
 */
using UnityEngine;

public class Trigger : LCBehaviour {

	public GameObject target;
	TriggerObjectsBase script;
	private bool isUp = true;
	
	void Awake () {
		script = target.GetComponent<TriggerObjectsBase>();
	}
	
	void Update () {
	}

	public void Action()
	{
		this.script.Action();
		if (isUp)
		{
			isUp = false;
			// GetComponentsInChildren lists the switch's own transform first, so index 1 is its
			// first child.
			this.GetComponentsInChildren<Transform>()[1].transform.Rotate(new Vector3(0, 0, 90));
		}
		else
		{
			isUp = true;
			this.GetComponentsInChildren<Transform>()[1].transform.Rotate(new Vector3(0, 0, -90));
		}
	}
}
