/*
 * Destroys the projectile once lifeTime seconds have passed since its Awake.
 */
using UnityEngine;

public class SlingAmmoBehavior : MonoBehaviour {
	float start;
	public float lifeTime = 3f;

	void Awake () {
		start = Time.time;
	}

    void Update ()
	{
		if (start + lifeTime < Time.time)
		{
			Destroy(this.gameObject);
		}
    }
}
