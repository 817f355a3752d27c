/*
 * Shifts the object sideways in proportion to how far the screen aspect departs from 9:16.
 */
using UnityEngine;

public class LogoPositionFix : MonoBehaviour
{
    void Start()
    {
        float aspec = 9.0f / 16.0f;
        float newAspec = (float)Screen.width / Screen.height;
        float diff = (aspec - newAspec) / (3.0f / 8.0f - aspec) * 0.6f;
        transform.Translate(-diff, 0, 0);
    }
}
