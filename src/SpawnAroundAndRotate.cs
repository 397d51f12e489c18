/*
 * Places amount copies evenly on a circle of radius offsetAmount around this object or around
 * parent. When parent is set, each copy is also turned to face the parent.
 */
using UnityEngine;

class SpawnAroundAndRotate : MonoBehaviour
{
    public GameObject prefab;
    public int amount = 8;
    public float offsetAmount = 1f;
    public Transform parent;

    void Start()
    {
        // For example, 8 copies give 45 degrees between neighbours, with the first copy along
        // transform.up.
        float angle = 360f / amount;
        Quaternion rotater = Quaternion.AngleAxis(angle, transform.forward);
        Quaternion curRot = Quaternion.identity;

        for (int i = 0; i < amount; i++)
        {
            Vector3 offset = curRot * (transform.up * offsetAmount);
            if (parent == null)
            {
                GameObject go = Instantiate(prefab, transform.position + offset, Quaternion.identity);
                go.transform.parent = transform;
            }
            else
            {
                GameObject go = Instantiate(prefab, parent.position + offset, Quaternion.identity);
                go.transform.parent = parent;
                // Points the copy's forward axis at the parent's position.
                go.transform.LookAt(parent);
            }
            curRot *= rotater;
        }
    }
}
