/*
 * Reacts to collisions with tagged objects: "Fuel" is destroyed and adds 0.3 to the shared energy
 * bar, while "Obstacle" is destroyed, takes 0.2 and flags a speed reset. Both then call
 * controlScript for sound and effects.
 */
using System;
using UnityEngine;

[Serializable]
public class Colliding : MonoBehaviour
{
    public MenuGameScript controlScript;
    public virtual void Start () {}
    public virtual void OnCollisionEnter(Collision theCollision)
    {
        if(theCollision.gameObject.tag == "Fuel")
        {
            Destroy(theCollision.gameObject);
            MenuGameScript.barDisplay = MenuGameScript.barDisplay + 0.3f;
            controlScript.energyHit();
        }
        else if(theCollision.gameObject.tag == "Obstacle")
        {
            Destroy(theCollision.gameObject);
            MenuGameScript.hitObstacle = true;
            MenuGameScript.barDisplay = MenuGameScript.barDisplay - 0.2f;
            controlScript.obstacleHit();
        }
    }
}
