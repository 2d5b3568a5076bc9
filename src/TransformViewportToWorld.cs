/*
 * Each frame, computes the world positions of the four corners of the camera view on the plane at
 * spawnPoint's depth, and draws them as gizmo spheres.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class TransformViewportToWorld : MonoBehaviour
{
    private Vector3 lb;
    private Vector3 rt;
    private Vector3 lt;
    private Vector3 rb;

    public Transform center;
    public Transform spawnPoint;


    void Update() {
        float distance;
        // Depth is taken as a world z difference, so the corners lie on spawnPoint's plane only
        // when the camera faces along the z axis.
        distance = spawnPoint.position.z - transform.position.z;

        lb = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0, 0, distance));
        rt = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(1, 1, distance));

        // The two remaining corners reuse the x and y values of lb and rt.
        lt = new Vector3(lb.x, rt.y, lb.z);
        rb = new Vector3(rt.x, lb.y, rt.z);
        
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawSphere(lb, 0.3f);
        Gizmos.DrawSphere(rt, 0.3f);
        Gizmos.DrawSphere(rb, 0.3f);
        Gizmos.DrawSphere(lt, 0.3f);
    }
}
