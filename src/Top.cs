/*
 * Shapes the attached rigidbody's speed. FixedUpdate eases axes above set limits and damps
 * vertical motion near the ground, collisions cut speed, and yolla pushes along transform.forward
 * with random spread.
 */
using UnityEngine;

[System.Serializable]
public class Top : MonoBehaviour {
	
	public GameObject SonDokunus;
	
	public void FixedUpdate(){
		HighVelocityFix();
		YVelocityFix();
	}
	
	public void OnCollisionEnter(Collision collision){
		// Field contacts are ignored. The first Kale contact divides each axis by 3 and stops;
		// other contacts each scale by 0.9, so three give 0.729.
		foreach (ContactPoint contact in collision.contacts) {
		if(contact.otherCollider.tag!="Field"){
		Vector3 velocity;
		if(contact.otherCollider.tag =="Kale"){
			if(Mathf.Abs(rigidbody.velocity.y) > 0){velocity = rigidbody.velocity; velocity.y = velocity.y/3; rigidbody.velocity = velocity;}
			if(Mathf.Abs(rigidbody.velocity.z) > 0){velocity = rigidbody.velocity; velocity.z = velocity.z/3; rigidbody.velocity = velocity;}
			if(Mathf.Abs(rigidbody.velocity.x) > 0){velocity = rigidbody.velocity; velocity.x = velocity.x/3; rigidbody.velocity = velocity;}
			break;	}else{
			if(Mathf.Abs(rigidbody.velocity.y) > 0){velocity = rigidbody.velocity; velocity.y = velocity.y*0.9f; rigidbody.velocity = velocity;}
			if(Mathf.Abs(rigidbody.velocity.x) > 0){velocity = rigidbody.velocity; velocity.x = velocity.x*0.9f; rigidbody.velocity = velocity;}
			if(Mathf.Abs(rigidbody.velocity.z) > 0){velocity = rigidbody.velocity; velocity.z = velocity.z*0.9f; rigidbody.velocity = velocity;}
		}
		}
		}
	}
	
	public void HighVelocityFix(){
		Vector3 velocity;
		// Axes over their limit (25 vertical, 30 horizontal) shrink about 1% per step.
		if(Mathf.Abs(rigidbody.velocity.y) > 25){	velocity = rigidbody.velocity; velocity.y = velocity.y/1.01f; rigidbody.velocity = velocity;	}
		if(Mathf.Abs(rigidbody.velocity.x) > 30){	velocity = rigidbody.velocity; velocity.x = velocity.x/1.01f; rigidbody.velocity = velocity;	}	
		if(Mathf.Abs(rigidbody.velocity.z) > 30){	velocity = rigidbody.velocity; velocity.z = velocity.z/1.01f; rigidbody.velocity = velocity;	}
	
	}
	
	public void YVelocityFix(){
		// Below height 1, vertical speed loses 3% per step.
		if(transform.position.y < 1){	if(Mathf.Abs(rigidbody.velocity.y) > 0){	Vector3 velocity = rigidbody.velocity; velocity.y = velocity.y*0.97f; rigidbody.velocity = velocity;	}	}
	}
	
	public void yolla(float kuvvet, float Modifier){
		// A nonzero Modifier first zeroes velocity and adds a random force of up to ±Modifier per
		// axis.
		if(Modifier!=0){	Vector3 velocity = rigidbody.velocity; velocity.y=0;velocity.x=0;velocity.z=0; rigidbody.velocity = velocity;
		rigidbody.AddForce(new Vector3(Random.Range(-Modifier,Modifier), Random.Range(-Modifier,Modifier), Random.Range(-Modifier,Modifier)));	}
		rigidbody.AddForce(transform.forward*kuvvet);
		// The spread favours upward force: with kuvvet 120, x and z fall in ±40 and y from -10 to
		// 20.
		rigidbody.AddForce(new Vector3(Random.Range(-kuvvet/3,kuvvet/3), Random.Range(-kuvvet/12,kuvvet/6), Random.Range(-kuvvet/3,kuvvet/3)));
		
	}
}
