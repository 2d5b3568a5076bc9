/*
 * Unity component whose only state is one public grid coordinate.
 */
using UnityEngine;

public class Crosshair : MonoBehaviour
{
    public GridPos gridPos;
}
