/*
 * A trap door that stays shut until Action runs. Action disables its edge collider, enables two
 * child circle colliders and two polygon colliders, and frees both hinge joints to swing.
 */
using UnityEngine;

public class TrapDoorBehaviour : TriggerObjectsBase {
	
	HingeJoint2D topHinge;
	HingeJoint2D bottomHinge;

	void Start () 
	{
		// Children are taken in order: the first hinge found is treated as the top one and the
		// second as the bottom, so at least two must exist.
		this.topHinge = this.GetComponentsInChildren<HingeJoint2D>()[0];
		this.bottomHinge = this.GetComponentsInChildren<HingeJoint2D>()[1];
		this.topHinge.useLimits = true;
		this.bottomHinge.useLimits = true;
	}
	
	void Update () 
	{
	}

	public override void Action()
	{

        this.GetComponent<EdgeCollider2D>().enabled = false;
		var topCollider = this.GetComponentsInChildren<CircleCollider2D>()[0];
		var bottomCollider = this.GetComponentsInChildren<CircleCollider2D>()[1];

		topCollider.enabled = bottomCollider.enabled = true;

		var topSprite = this.GetComponentsInChildren<PolygonCollider2D>()[0];
		var bottomSprite = this.GetComponentsInChildren<PolygonCollider2D>()[1];

		topSprite.enabled = bottomSprite.enabled = true;

		this.topHinge.useLimits = this.bottomHinge.useLimits = false;
	}
}
