// Stands in for iTween's path component (iTweenPath): a path whose nodes, in world
// positions, are set up in the scene, and how many of them there are (nodeCount).
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public int nodeCount;
    public List<Vector3> nodes = new List<Vector3>();
}
