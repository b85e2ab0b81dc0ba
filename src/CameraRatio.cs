/*
 * At Start, scales the camera size and the girls transform by the height-to-width ratio times
 * 0.5625.
 */
using UnityEngine;

public class CameraRatio : MonoBehaviour
{
    private const float RATIO = 0.5625f;
    public Transform girls;

    void Start()
    {
        // A 1080×1920 portrait screen gives 1.78 × 0.5625 ≈ 1, so the camera size stays 5 and the
        // scale stays 1.
        var ratio = (float)Screen.height / Screen.width;
        Camera.main.orthographicSize = 5f * ratio * RATIO;
        girls.localScale = Vector3.one * ratio * RATIO;
    }
}
