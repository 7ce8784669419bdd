/*
 * Pans the main camera each frame from the Horizontal and Vertical axes, zooms by changing field
 * of view with the scroll wheel, then clamps this object's x and z to bounds that widen as the
 * view narrows; Start must cache the camera transform first.
 */
using UnityEngine;

// moving the camera
public class StrategyCamera : MonoBehaviour {
    public float sensitivityX = 15f;
    public float sensitivityY = 15f;

    private float minX, minZ, maxX = 1000f, maxZ = 1700f;
    private float minFov = 15f, maxFov = 90f, sensitivity = 15f;
    private Transform camTransform;

    void Start() {
        this.camTransform = Camera.main.transform;
    }

    void Update() {
        var horizontalMove = Input.GetAxis("Horizontal") * sensitivityX;
        var verticalMove = Input.GetAxis("Vertical") * sensitivityY;
        if (Camera.main != null) {
            this.camTransform.Translate(new Vector3(horizontalMove, verticalMove, 0));
        }

        // zoom toward / away using wheel
        var fov = Camera.main.fieldOfView;
        // Scrolling only zooms while the mouse is over the camera's screen area.
        if (Camera.main.pixelRect.Contains(Input.mousePosition)) {
            fov -= Input.GetAxis("Mouse ScrollWheel") * sensitivity;
            fov = Mathf.Clamp(fov, minFov, maxFov);
            Camera.main.fieldOfView = fov;
        }

        // The bound grows as the view narrows: at 90 it is 2000, at 15 it is 6 × 1000 + 1000 =
        // 7000.
        var maxX = ((maxFov / fov) * this.maxX) + this.maxX;
        var maxZ = ((maxFov / fov) * this.maxZ) + this.maxZ;
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, minX, maxX), transform.position.y, Mathf.Clamp(transform.position.z, minZ, maxZ));
    }
}
