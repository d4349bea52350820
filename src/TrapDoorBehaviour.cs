using UnityEngine;

public class TrapDoorBehaviour : TriggerObjectsBase {
	
	HingeJoint2D h1;
	HingeJoint2D h2;

	/// <summary>
	/// At least two child hinge joints are needed. The first two are held by their limits until
	/// Action.
	/// </summary>
	void Start () 
	{
		this.h1 = this.GetComponentsInChildren<HingeJoint2D>()[0];
		this.h2 = this.GetComponentsInChildren<HingeJoint2D>()[1];
		this.h1.useLimits = true;
		this.h2.useLimits = true;
	}
	
	void Update () 
	{
	}

	/// <summary>
	/// Opens the door by removing the edge collider, enabling the two child circle and polygon
	/// colliders, and freeing both hinges to swing.
	/// </summary>
	public override void Action()
	{

        this.GetComponent<EdgeCollider2D>().enabled = false;
		var topCollider = this.GetComponentsInChildren<CircleCollider2D>()[0];
		var bottomCollider = this.GetComponentsInChildren<CircleCollider2D>()[1];

		topCollider.enabled = bottomCollider.enabled = true;

		var topSprite = this.GetComponentsInChildren<PolygonCollider2D>()[0];
		var bottomSprite = this.GetComponentsInChildren<PolygonCollider2D>()[1];

		topSprite.enabled = bottomSprite.enabled = true;

		this.h1.useLimits = this.h2.useLimits = false;
	}
}
