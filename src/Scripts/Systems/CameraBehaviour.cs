/*
 * Orbit camera: each frame it sits maxDistance behind the target, turned xAngle degrees around
 * world up and tilted yAngle degrees around the turned right axis, then looks at the target. E and
 * Q shift the goal angle by xInterval.
 */
using UnityEngine;

public class CameraBehaviour : MonoBehaviour
{
    public GameObject target;
    public float maxDistance;

    public float xAngle, yAngle, xInterval;
    private float targetXAngle;
    public float xLerpSpeed = 10;

    private void Start() { targetXAngle = xAngle; }

    private void Update()
    {
        if (target == null) { return; }

        var offsetVector = Vector3.back * maxDistance;

        var horiRotation = Quaternion.AngleAxis(xAngle, Vector3.up);
        offsetVector = horiRotation * offsetVector;

        var horiAxis = horiRotation * Vector3.right;
        offsetVector = Quaternion.AngleAxis(yAngle, horiAxis) * offsetVector;

        transform.position = target.transform.position + offsetVector;
        transform.LookAt(target.transform.position);

        if (Input.GetKeyDown(KeyCode.E)) { targetXAngle -= xInterval; }
        if (Input.GetKeyDown(KeyCode.Q)) { targetXAngle += xInterval; }

        // At xLerpSpeed 10 and 60 fps, xAngle closes about 10*0.016 = 0.16 of the remaining gap
        // each frame.
        xAngle = Mathf.Lerp(xAngle, targetXAngle, xLerpSpeed * Time.deltaTime);
    }
}
