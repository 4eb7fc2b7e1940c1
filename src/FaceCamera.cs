/*
 * Turns the object toward the main camera after all updates, only while some camera can see it.
 */
using UnityEngine;

[AddComponentMenu("Effects/FaceCamera")]
public class FaceCamera : MonoBehaviour 
{
   protected void LateUpdate()
   {
	  transform.LookAt(Camera.main.transform);
   }
   protected void OnBecameVisible()
   {
        enabled = true;
   }
   protected void OnBecameInvisible()
   {
        enabled = false;
   }
}
