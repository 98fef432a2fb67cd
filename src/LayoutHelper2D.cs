/*
 * Arranges this object's children in world space. Distributing spaces the inner children evenly
 * between the lowest and highest child coordinate on one axis. Aligning copies the first child's x
 * to the others. Children are moved by sibling index, and the first and last are never moved.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LayoutHelper2D : MonoBehaviour
{
    /// <summary>
    /// Matches the guard in DistributeX and DistributeY, which do nothing with fewer than three
    /// children.
    /// </summary>
    public bool CanDistribute
    {
        get
        {
            return transform.childCount > 2;
        }
    }


    public bool CanAlign
    {
        get
        {
            return transform.childCount > 1;
        }
    }


    public void DistributeX()
    {
        if (transform.childCount < 3)
            return;

        List<Transform> childList = GetChildren();

        float minCenterX = childList.Select(transfo => transfo.position.x).Min();
        float maxCenterX = childList.Select(transfo => transfo.position.x).Max();
        // Only inner sibling indices move. With 4 children whose x values range from 0 to 6, child
        // 1 gets t = 1/3 and x = 2, and child 2 gets x = 4.
        for (int i = 1; i < transform.childCount - 1; ++i)
        {
            float t = (float)i / (transform.childCount - 1);

            Transform childTransform = transform.GetChild(i);
            Vector3 childPosition = childTransform.position;
            childTransform.position = new Vector3(Mathf.Lerp(minCenterX, maxCenterX, t), childPosition.y, childPosition.z);
        }
    }


    public void DistributeY()
    {
        if (transform.childCount < 3)
            return;

        List<Transform> childList = GetChildren();

        float minCenterY = childList.Select(transfo => transfo.position.y).Min();
        float maxCenterY = childList.Select(transfo => transfo.position.y).Max();
        for (int i = 1; i < transform.childCount - 1; ++i)
        {
            float t = (float)i / (transform.childCount - 1);

            Transform childTransform = transform.GetChild(i);
            Vector3 childPosition = childTransform.position;
            childTransform.position = new Vector3(childPosition.x, Mathf.Lerp(minCenterY, maxCenterY, t), childPosition.z);
        }
    }


    public void AlignXToFirst()
    {
        List<Transform> childList = GetChildren();

        // First throws when there are no children, so check CanAlign before calling.
        float firstChildX = childList.First().position.x;

        foreach (Transform child in childList.Skip(1))
        {
            child.position = new Vector3(firstChildX, child.position.y, child.position.z);
        }
    }


    private List<Transform> GetChildren()
    {
        List<Transform> childList = new List<Transform>();
        foreach (Transform child in transform)
        {
            childList.Add(child);
        }
        return childList;
    }
}
