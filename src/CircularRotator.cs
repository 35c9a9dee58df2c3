/*
 * Spins this object about Z while the horizontal axis is held, at rotationSpeed degrees per
 * second. Readings within 0.1 of zero are ignored.
 */
using UnityEngine;

public class CircularRotator : MonoBehaviour
{
    public float rotationSpeed = 100f; // 回転速度（度/秒）

    void Update()
    {
        float input = Input.GetAxis("Horizontal"); // ←→キーで回転方向決定
        if (Mathf.Abs(input) > 0.1f)
        {
            transform.Rotate(Vector3.forward, -input * rotationSpeed * Time.deltaTime);
        }
    }
}
