// Stand-in for Unity's UnityEngine.AI: the agent walks straight at its destination.
using System;

namespace UnityEngine.AI;

public class NavMeshAgent : Component
{
    public bool isStopped;
    public Vector3 destination;
    public float speed = 3.5f;

    /// <summary>
    /// No pathfinding, unlike Unity.
    /// </summary>
    void Update()
    {
        var way = destination - transform.position;
        if (!isStopped) transform.position += way * MathF.Min(1, speed * Time.deltaTime / way.magnitude);
    }
}
