/*
 * Eases hay_tube toward opened_dummy's local rotation at 2*deltaTime per frame. When Corn calls
 * Pour(), it spawns a wheat prefab at point.
 */
using UnityEngine;

public class Harvester : MonoBehaviour {
    [SerializeField]
    private Transform opened_dummy;
    [SerializeField]
    private Transform point, hay_tube;

    [SerializeField]
    private GameObject wheat_prefab;

	// Update is called once per frame
	void Update () {
        hay_tube.localRotation = Quaternion.Lerp(hay_tube.localRotation, opened_dummy.localRotation, 2*Time.deltaTime);
	}

    public void Pour()
    {
        Instantiate(wheat_prefab, point.position, Quaternion.identity);
    }
}
