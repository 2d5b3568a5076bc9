using UnityEngine;

public static class TransformExtensions
{
    /// <summary>
    /// Changes only the z of the local position.
    /// </summary>
    public static void SetLocalPositionZ(this Transform transform, float z)
    {
        Vector3 position = transform.localPosition;
        position.z = z;
        transform.localPosition = position;
    }
}
