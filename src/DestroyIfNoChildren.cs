/*
 * Destroys this object once it has no children, checked every frame.
 */
using UnityEngine;

public class DestroyIfNoChildren : MonoBehaviour {
    void Update () {
        int childrenCount = gameObject.transform.childCount;
        if (childrenCount < 1){
            Destroy(this.gameObject);
        }
    }
}
