/*
 * Keeps itself on the player's position and, from Start, spawns copies of shurikenPrefab fanned
 * around centerPoint. Any collision calls TakeDamage on the hit object's GenericEnemy component.
 * The player is looked up once in Start and followed in Update.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Shurikens : MonoBehaviour
{
		[SerializeField]
		protected float speed = 20;

		[SerializeField]
		protected LayerMask layerMask;
		[SerializeField]
		protected int damageInflicted = 1;
	[SerializeField]
	protected TrailRenderer tracer;

	[SerializeField]
	protected bool bulletSurvivesEnemyHit;

	[SerializeField]
	protected Transform centerPoint;

	[SerializeField]
	protected Transform shurikenPrefab;

	private GameObject findPlayer;


		/// <summary>
		/// Gets or sets the speed.
		/// </summary>
		/// <value>The speed.</value>
		public float Speed
		{
				get { 
						return speed;
				}
				set {
						speed = value; 
				}
		}


	void Start(){
		findPlayer = GameObject.FindWithTag ("Player");
		StartCoroutine(SpawnMultiples());
	}
	void OnCollisionEnter (Collision collisionInfo)
		{
			print("Detected collision between " + gameObject.name + " and " + collisionInfo.collider.name);
			//Make sure enemies are on the right collision layer
			collisionInfo.gameObject.GetComponent<GenericEnemy> ().TakeDamage (transform.position, collisionInfo.relativeVelocity, damageInflicted);
		}

	IEnumerator SpawnMultiples(){
		int shurikens = 5;

		for (var i = 0; i < shurikens; i++)
		{
			// 360 / shurikens is integer division. With 5 it is 72, so the five copies cover a
			// full turn, spawned 0.05 s apart.
			centerPoint.Rotate(new Vector3(0,0,360 / shurikens));

			Instantiate(shurikenPrefab, transform.position, centerPoint.rotation);

			yield return new WaitForSeconds(0.05f);

		}


	}
		void Update ()
		{
		// findPlayer is set once in Start, and this line moves the object onto the player every
		// frame.
		transform.position = findPlayer.transform.position;


		}
}
