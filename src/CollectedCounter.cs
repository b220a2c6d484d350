/*
 * Writes the first Field's plowed and wasted counts into this object's Text as two lines, every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectedCounter : MonoBehaviour {
    private const string format = "Collected: {0}\nLost: {1}";
    void Update()
    {
        GetComponent<Text>().text = string.Format(format, FindObjectOfType<Field>().plowed, FindObjectOfType<Field>().wasted);
    }
}
