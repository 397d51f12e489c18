/*
 * Places amount copies of a prefab evenly on a circle of radius offsetAmount around this object,
 * or around parent when one is set, and parents the copies there.
 */
using UnityEngine;

class SpawnAround : MonoBehaviour
{
    public GameObject prefab;
    public int amount = 8;
    public float offsetAmount = 1f;
    public Transform parent;

    void Start()
    {
        // The step angle, e.g. 8 copies give 45 degrees; the first copy sits along transform.up.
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
            }
            // Turns a further step about transform.forward for the next copy.
            curRot *= rotater;
        }
    }
}
