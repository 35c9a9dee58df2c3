/*
 * Places the children evenly on a circle of the given radius, once, at start.
 */
using UnityEngine;

public class CircularLayout : MonoBehaviour
{
    public float radius = 200f;

    void Start()
    {
        int numberOfObjects = transform.childCount;
        for (int i = 0; i < numberOfObjects; i++)
        {
            // With 4 children the angles are 0, π/2, π and 3π/2, so the first child sits on the
            // positive X axis.
            float angle = i * Mathf.PI * 2f / numberOfObjects;
            Vector2 position = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * radius;
            transform.GetChild(i).localPosition = position;
        }
    }
}
