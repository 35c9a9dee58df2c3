/*
 * Places the listed transforms in a line at start, each spacing units further along direction from
 * startPosition.
 */
using UnityEngine;

public class DistributeObjectsEvenly : MonoBehaviour
{
    public Transform[] objectsToArrange;
    public Vector3 startPosition = Vector3.zero;
    public Vector3 direction = Vector3.right;
    public float spacing = 2.0f;

    void Start()
    {
        ArrangeObjects();
    }

    void ArrangeObjects()
    {
        for (int i = 0; i < objectsToArrange.Length; i++)
        {
            if (objectsToArrange[i] != null)
            {
                // direction is normalized, so only its orientation matters. With spacing 2 and
                // direction (3,0,0), index 2 lands at startPosition + (4,0,0). Null entries are
                // skipped but still keep their slot.
                objectsToArrange[i].position = startPosition + (direction.normalized * spacing * i);
            }
        }
    }
}
