using UnityEngine;

/// <summary>
/// Points at the current objective. Goal sets the next target when a step is done.
/// </summary>
public class Arrow : MonoBehaviour {
    private Transform target;

    public void SetTarget(Transform _target)
    {
        target = _target;
    }

    void Update()
    {
        if (target != null)
            transform.rotation = Quaternion.LookRotation(target.position - transform.position);
    }
}
