/*
 * Spawns the assigned level prefab once when the scene starts.
 */
using UnityEngine;

public class InstantiateLevel : MonoBehaviour {
    public GameObject level;

    void Start()
    {
        Instantiate(level);
    }

}
