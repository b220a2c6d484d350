/*
 * A data-only component holding an integer direction set in the scene.
 */
using UnityEngine;

public class WP : MonoBehaviour {

    public int direction;
}
