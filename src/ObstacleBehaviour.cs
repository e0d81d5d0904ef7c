/*
 * Serializable value type holding per-obstacle movement, rotation and revolution settings.
 */
using UnityEngine;

[System.Serializable]
public struct ObstacleBehaviour
{
    public Vector3 _vMoveDirection;
    public Vector3 _vMoveSpeed;
    public Vector3 _vMoveDistance;

    public float _fRotationSpeed;
    public float _fRevolutionSpeed;
    public Vector3 _vRevolutionPoint;
}
