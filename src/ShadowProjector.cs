/*
 * Keeps this object at the offset from target that it had in Start, following target every frame.
 */
using UnityEngine;

public class ShadowProjector : MonoBehaviour
{
    public Transform target;    
    private Vector3 positionDelta;
	
	void Start () 
    {
        positionDelta = transform.position - target.position;
	}

	void Update () 
    {
        transform.position = target.position + positionDelta;
	}
}
