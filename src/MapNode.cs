/*
 * Finds this map node's neighbours once in Awake by raycasting 20 units in each direction flagged
 * true. The first collider hit becomes the neighbour if it has a MapNode; otherwise the link is
 * null. Directions not flagged keep their inspector values, and MapCursor moves along these links.
 */
using UnityEngine;

public class MapNode : MonoBehaviour
{
    //Tells where the node leads
    public bool up, down, left, right;

    //Nodes that the node leads to
    public MapNode upNode, downNode, leftNode, rightNode;

    void Awake()
    {
        //ignore layer to avoid unity warning
        LayerMask ignoreLayer = ~(1 << LayerMask.NameToLayer("Ignore Raycast"));

        if (up)
		{
            RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.up, 20, ignoreLayer);
            upNode = hit.collider != null ? hit.transform.GetComponent<MapNode>() : null;
		}
        if (down)
        {
            RaycastHit2D hit = Physics2D.Raycast(transform.position, -Vector2.up, 20, ignoreLayer);
            downNode = hit.collider != null ? hit.transform.GetComponent<MapNode>() : null;
        }
        if (left)
        {
            RaycastHit2D hit = Physics2D.Raycast(transform.position, -Vector2.right, 20, ignoreLayer);
            leftNode = hit.collider != null ? hit.transform.GetComponent<MapNode>() : null;
        }
        if (right)
        {
            RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.right, 20, ignoreLayer);
            rightNode = hit.collider != null ? hit.transform.GetComponent<MapNode>() : null;
        }
    }

    void Update()
	{

	}
}
