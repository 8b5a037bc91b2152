using UnityEngine;

/// <summary>
/// Keeps this object at world zero rotation each frame, whatever its parent's rotation.
/// </summary>
public class NoRotateChildObject : MonoBehaviour
{

    private Quaternion startRotation;
    private Transform cashTransform;
    
    // Use this for initialization
    void Start ()
    {
        startRotation = Quaternion.Euler(0, 0, 0);
        cashTransform = transform;
    }

    // Update is called once per frame
    void Update ()
    {
        cashTransform.rotation = startRotation;
    }
}
