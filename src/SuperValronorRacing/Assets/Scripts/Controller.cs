/*
 * Slides its object sideways from the accelerometer's x-axis each frame: the tilt is clamped to
 * length 1, scaled by frame time and speed, then pushed further along transform.right only while
 * local x stays strictly between -5 and 5.
 */
using System;
using UnityEngine;

[Serializable]
public class Controller : MonoBehaviour
{
    public float speed;
    
    public virtual void Start ()
    {
        // Fixed once from the first frame's deltaTime, so its value depends on how long that frame
        // took.
        speed = 400 * Time.deltaTime;
    }
    
    public virtual void OnCollisionEnter(Collision col) {}
    
    public virtual void Update()
    {
        Vector3 dir = Vector3.zero;
        dir.x = Input.acceleration.x;
        
        if (dir.sqrMagnitude > 1)
        {
            dir.Normalize();
        }
        dir *= Time.deltaTime;
		transform.Translate (dir * speed);
		
		if (Time.deltaTime < 5)
		{
		    if (transform.localPosition.x < 5)
		    {
		        if (transform.localPosition.x > -5)
		        {
				    if (dir.x > 0)
				        transform.localPosition = transform.localPosition + transform.right * (speed * Time.deltaTime);
				    if (dir.x < 0)
				        transform.localPosition = transform.localPosition - transform.right * (speed * Time.deltaTime);
				}
		    }
		}
    }
}
