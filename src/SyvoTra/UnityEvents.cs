/*
 * Declares concrete, serializable UnityEvent subclasses for a Transform, a Vector3 position, and
 * 2D and 3D raycast hits, so the inspector can show them.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace SyvoTra
{
    [Serializable]
	public class UnityEventWithTransform : UnityEvent<Transform>
	{
	}

    [Serializable]
    public class UnityEventWithPosition : UnityEvent<Vector3>
    {
    }

    [Serializable]
    public class UnityEventWithRaycastHit2D : UnityEvent<RaycastHit2D>
    {
    }

    [Serializable]
    public class UnityEventWithRaycastHit : UnityEvent<RaycastHit>
    {
    }
}
