using UnityEngine;

/// <summary>
/// Tells whether a renderer can be seen by an orthographic camera: its bounds meet the camera's
/// view of orthographicSize up and down and orthographicSize * aspect left and right.
/// </summary>
public static class RendererExtensions
{
    public static bool IsVisibleFrom(this Renderer renderer, Camera camera)
    {
        Vector3 center = camera.transform.position;
        float halfHeight = camera.orthographicSize;
        float halfWidth = halfHeight * camera.aspect;
        Bounds bounds = renderer.bounds;
        return bounds.max.x >= center.x - halfWidth && bounds.min.x <= center.x + halfWidth
            && bounds.max.y >= center.y - halfHeight && bounds.min.y <= center.y + halfHeight;
    }
}
