/*
 * Uses the same trailing follow as CameraUpdater2, without zoom, then fixes x at 320. On level 21,
 * y is clamped to -180..540; on every other level it is set to 0.
 */
using Assets.Scripts.Controllers.Game;
using UnityEngine;

public class CameraUpdater3 : MonoBehaviour {

    public GameObject FollowTarget;

    private tk2dCamera _cameraComp = null;

    public float FollowSpeed = 300;

	// Use this for initialization
	void Start ()
	{
	    _cameraComp = GetComponent<tk2dCamera>();
	}
	
    void LateUpdate()
    {
        if (FollowTarget == null || _cameraComp == null)
        {
            return;
        }
        
        Vector3 localCameraPosition = transform.position;

        _cameraComp.transform.position = new Vector3(FollowTarget.transform.position.x, FollowTarget.transform.position.y, transform.position.z);

        Vector3 pos = transform.position;

        transform.position = localCameraPosition;

        float d = Mathf.Abs(pos.x - localCameraPosition.x) / FollowSpeed;

        transform.position = new Vector3(localCameraPosition.x + (pos.x - localCameraPosition.x) * d, pos.y, pos.z);


        // Stays 0 unless the current level is 21.
        float boundedY = 0;

        if (GameController.Instance.currentLevelNum == 21)
        {
            boundedY = Mathf.Clamp(_cameraComp.transform.position.y, -180f, 540f);
        }

        _cameraComp.transform.position = new Vector3(320, boundedY, _cameraComp.transform.position.z);
    }   
}
