using UnityEngine;

/// <summary>
/// Moves a fighter by casting rays from the edges of its BoxCollider2D against collisionMask, so it
/// stops at floors, ceilings and walls instead of passing into them. collisions tells what it
/// touched on the last move.
/// </summary>
public class Controller2D : MonoBehaviour
{
    const float skinWidth = .015f;
    /// <summary>
    /// What the fighter stands on and is stopped by: floors, platforms, obstructions and arena walls.
    /// </summary>
    public LayerMask collisionMask = LayerMask.GetMask("Platform", "Obstruct", "Ground", "Wall");
    const int horizontalRayCount = 4;
    const int verticalRayCount = 4;

    [HideInInspector] public CollisionInfo collisions;
    [HideInInspector] public RaycastOrigins raycastOrigins;
    private BoxCollider2D boxCollider;
    private float horizontalRaySpacing;
    private float verticalRaySpacing;

    void Awake()
    {
        boxCollider = GetComponent<BoxCollider2D>();
        collisions.faceDir = 1;
    }

    public void Move(ref Vector3 moveAmount, bool standingOnPlatform = false)
    {
        Move(ref moveAmount, Vector2.zero, standingOnPlatform);
    }

    /// <summary>
    /// Shortens moveAmount to the nearest hit and moves the transform by it. A ray that starts
    /// inside a collider is ignored sideways, so a fighter can walk out of an overlap.
    /// </summary>
    public void Move(ref Vector3 moveAmount, Vector2 input, bool standingOnPlatform = false)
    {
        if (boxCollider == null)
        {
            boxCollider = GetComponent<BoxCollider2D>();
        }
        UpdateRaycastOrigins();
        collisions.Reset();
        if (moveAmount.x != 0)
        {
            collisions.faceDir = (int)Mathf.Sign(moveAmount.x);
        }
        HorizontalCollisions(ref moveAmount);
        if (moveAmount.y != 0)
        {
            VerticalCollisions(ref moveAmount);
        }
        transform.Translate(moveAmount);
        if (standingOnPlatform)
        {
            collisions.below = true;
        }
    }

    void HorizontalCollisions(ref Vector3 moveAmount)
    {
        float directionX = collisions.faceDir;
        float rayLength = Mathf.Abs(moveAmount.x) + skinWidth;
        if (Mathf.Abs(moveAmount.x) < skinWidth)
        {
            rayLength = 2 * skinWidth;
        }
        for (int i = 0; i < horizontalRayCount; i++)
        {
            Vector2 rayOrigin = (directionX == -1) ? raycastOrigins.bottomLeft : raycastOrigins.bottomRight;
            rayOrigin += Vector2.up * (horizontalRaySpacing * i);
            RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.right * directionX, rayLength, collisionMask);
            if (hit && hit.distance > 0)
            {
                moveAmount.x = Mathf.Min(Mathf.Abs(moveAmount.x), hit.distance - skinWidth) * directionX;
                rayLength = hit.distance;
            }
        }
    }

    void VerticalCollisions(ref Vector3 moveAmount)
    {
        float directionY = Mathf.Sign(moveAmount.y);
        float rayLength = Mathf.Abs(moveAmount.y) + skinWidth;
        for (int i = 0; i < verticalRayCount; i++)
        {
            Vector2 rayOrigin = (directionY == -1) ? raycastOrigins.bottomLeft : raycastOrigins.topLeft;
            rayOrigin += Vector2.right * (verticalRaySpacing * i + moveAmount.x);
            RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.up * directionY, rayLength, collisionMask);
            if (hit)
            {
                moveAmount.y = (hit.distance - skinWidth) * directionY;
                rayLength = hit.distance;
                collisions.below = directionY == -1;
                collisions.above = directionY == 1;
            }
        }
    }

    void UpdateRaycastOrigins()
    {
        Bounds bounds = boxCollider.bounds;
        Vector2 min = new Vector2(bounds.min.x + skinWidth, bounds.min.y + skinWidth);
        Vector2 max = new Vector2(bounds.max.x - skinWidth, bounds.max.y - skinWidth);
        raycastOrigins.bottomLeft = min;
        raycastOrigins.bottomRight = new Vector2(max.x, min.y);
        raycastOrigins.topLeft = new Vector2(min.x, max.y);
        horizontalRaySpacing = (max.y - min.y) / (horizontalRayCount - 1);
        verticalRaySpacing = (max.x - min.x) / (verticalRayCount - 1);
    }

    public struct RaycastOrigins
    {
        public Vector2 topLeft, bottomLeft, bottomRight;
    }

    public struct CollisionInfo
    {
        public bool above, below;
        public int faceDir;

        public void Reset()
        {
            above = below = false;
        }
    }
}
