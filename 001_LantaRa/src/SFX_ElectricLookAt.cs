using UnityEngine;

public class SFX_ElectricLookAt : MonoBehaviour {
  // Use this for initialization
  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {
    Vector3 vDirTo = Camera.main.transform.position - this.transform.position;
    vDirTo.Normalize();
    // Forward is the negated local position taken as a world direction, and the up hint leans
    // toward the camera.
    this.transform.rotation = Quaternion.LookRotation( -this.transform.localPosition, vDirTo );
  }
}
