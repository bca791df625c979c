using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Transform helpers, callable as TransformKit.findChild(tf, path) or as extensions, tf.findChild(path).
/// </summary>
public static class TransformKit
{
    /// <summary>
    /// The path is names joined by "->"; each is looked for among the descendants of the one
    /// before, nearest first. Children are searched from the last, so an object attached at run
    /// time (a saved model) is found before the scene's own of the same name. Null when absent.
    /// </summary>
    public static Transform findChild(this Transform root, string path)
    {
        Transform current = root;
        foreach (string name in path.Split(new string[] { "->" }, System.StringSplitOptions.None))
        {
            current = FindDescendant(current, name);
            if (current == null)
            {
                return null;
            }
        }
        return current;
    }

    static Transform FindDescendant(Transform root, string name)
    {
        Queue<Transform> queue = new Queue<Transform>();
        queue.Enqueue(root);
        while (queue.Count > 0)
        {
            Transform tf = queue.Dequeue();
            for (int i = tf.childCount - 1; i >= 0; i--)
            {
                Transform child = tf.GetChild(i);
                if (child.name == name)
                {
                    return child;
                }
                queue.Enqueue(child);
            }
        }
        return null;
    }

    public static void SetLocalPosX(this Transform tf, float x)
    {
        Vector3 pos = tf.localPosition;
        pos.x = x;
        tf.localPosition = pos;
    }

    public static void SetLocalPosY(this Transform tf, float y)
    {
        Vector3 pos = tf.localPosition;
        pos.y = y;
        tf.localPosition = pos;
    }
}
