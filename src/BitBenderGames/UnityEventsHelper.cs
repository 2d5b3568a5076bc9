/*
 * Serializable UnityEvent subclasses with one argument each, so Unity can store and show events
 * carrying a hit, transform, position or 2D hit.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace BitBenderGames {
[Serializable]
public class UnityEventWithRaycastHit : UnityEvent<RaycastHit> { }

[Serializable]
public class UnityEventWithTransform : UnityEvent<Transform> { }

[Serializable]
public class UnityEventWithPosition : UnityEvent<Vector3> { }

[Serializable]
public class UnityEventWithRaycastHit2D : UnityEvent<RaycastHit2D> { }

}
