/*
 * Every frame, finds the object named "ball2" and casts a ray of up to 3 units from this object
 * toward it. When that ray hits a collider tagged "ball", ball2 gets a horizontal impulse equal to
 * its offset from this object. Ball-tagged trigger entries are only printed.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class BallKicker2 : MonoBehaviour
{
	private Vector3 pos;
	public float dist;
	public Transform ball;
	public RaycastHit hit;
	public int done;

	public BallKicker2()
	{
	}

	public virtual void Start()
	{}

	public virtual void Update()
	{
	    GameObject target = GameObject.Find("ball2");
	    Vector3 direction = new Vector3((transform.position.x - target.transform.position.x) * -1, target.transform.position.y, (transform.position.z - target.transform.position.z) * -1);
	    // Upward mouse motion raises the value; e.g. Mouse Y 0.8 and a ball2 speed of 8 give 0.3 +
	    // 0.1 + 0.1 = 0.5, while no upward motion gives 0.15 + 0.1 = 0.25.
	    if (!(Input.GetAxis("Mouse Y") <= 0)) dist = 0.3f + Input.GetAxis("Mouse Y") / 8 + target.GetComponent<Rigidbody>().velocity.magnitude / 80; else dist = 0.15f + target.GetComponent<Rigidbody>().velocity.magnitude / 80;
	    RaycastHit rayHit;
	    Debug.DrawRay(transform.position, direction, Color.red);
	    if (Physics.Raycast(transform.position, direction, out rayHit, 3f)) if (rayHit.collider.tag == "ball")
	        {
	            MonoBehaviour.print(RuntimeServices.op_Addition("up:", direction.magnitude));
	            direction = new Vector3((transform.position.x - target.transform.position.x) * -1, 0, (transform.position.z - target.transform.position.z) * -1);
	            target.GetComponent<Rigidbody>().AddForce(direction, ForceMode.Impulse);
	        }
	}

	public virtual void OnTriggerEnter(Collider other)
	{
	    if (other.tag == "ball") MonoBehaviour.print(RuntimeServices.op_Addition("tri:", other.tag));
	}

	public virtual void OnGUI()
	{}

	public virtual void Main()
	{}
}
