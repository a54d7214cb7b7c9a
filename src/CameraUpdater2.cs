/*
 * Makes the tk2d camera on the same object trail a target horizontally and snap to it vertically.
 * Its position is kept inside bounds derived from NativeResolution and Zoom.
 */
using UnityEngine;

public class CameraUpdater2 : MonoBehaviour {

    public GameObject FollowTarget;

    private tk2dCamera _cameraComp = null;

    public Vector2 NativeResolution = new Vector2(320, 180);

    public float Zoom = 1;
    
    public float FollowSpeed = 300;

	// Use this for initialization
	void Start ()
	{
	    _cameraComp = GetComponent<tk2dCamera>();

	    Zoom = _cameraComp.ZoomFactor;
	}
	
    /// <summary>
    /// Moves the camera onto the target to read the goal position, restores the old spot, then
    /// steps x by the gap times gap/FollowSpeed. A 30-unit gap with FollowSpeed 300 moves 3 units,
    /// so larger gaps close faster.
    /// </summary>
    void LateUpdate()
    {
        if (FollowTarget == null || _cameraComp == null)
        {
            return;
        }
        
        Vector3 localCameraPosition = transform.position;

        _cameraComp.transform.position = new Vector3(FollowTarget.transform.position.x, FollowTarget.transform.position.y, transform.position.z);

        // Keeps Zoom at 1 or more.
        Zoom = Mathf.Clamp(Zoom, 1f, Zoom);

        _cameraComp.ZoomFactor = Zoom;

        Vector3 pos = transform.position;

        transform.position = localCameraPosition;

        float d = Mathf.Abs(pos.x - localCameraPosition.x) / FollowSpeed;

        transform.position = new Vector3(localCameraPosition.x + (pos.x - localCameraPosition.x)*d, pos.y, pos.z);

        // With NativeResolution 320x180 and Zoom 2, x stays within 160..480. At Zoom 1 both bounds
        // are 320, so x is pinned there.
        float boundedX = Mathf.Clamp(_cameraComp.transform.position.x, NativeResolution.x / Zoom, NativeResolution.x + (NativeResolution.x - NativeResolution.x / Zoom));
        float boundedY = Mathf.Clamp(_cameraComp.transform.position.y, NativeResolution.y / Zoom, NativeResolution.y + (NativeResolution.y - NativeResolution.y / Zoom));

        _cameraComp.transform.position = new Vector3(boundedX, boundedY, _cameraComp.transform.position.z);
    }   
}
