// Stand-in for the ProCamera2D plug-in (Com.LuisPedroFonseca.ProCamera2D): keeps targets, offset, bounds and zoom; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public enum EaseType { EaseInOut, EaseOut, EaseIn, Linear }

    public class CameraTarget
    {
        public Transform TargetTransform;
        public float TargetInfluenceH = 1f;
        public float TargetInfluenceV = 1f;
        public Vector2 TargetOffset;
    }

    public class ProCamera2D : MonoBehaviour
    {
        static ProCamera2D instance;

        public static ProCamera2D Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<ProCamera2D>();
                return instance;
            }
        }

        public List<CameraTarget> CameraTargets = new List<CameraTarget>();
        public Vector2 OverallOffset;

        public CameraTarget AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f, float duration = 0f, Vector2 targetOffset = default)
        {
            // The duration argument is ignored here, so a new target counts fully at once; in
            // ProCamera2D its influence grows to the given value over that duration.
            var target = new CameraTarget { TargetTransform = targetTransform, TargetInfluenceH = targetInfluenceH, TargetInfluenceV = targetInfluenceV, TargetOffset = targetOffset };
            CameraTargets.Add(target);
            return target;
        }

        // Follows at once (no smoothing): the targets' mean position plus offsets, its view kept inside the numeric boundaries.
        void LateUpdate()
        {
            if (CameraTargets.Count == 0) return;
            Vector2 c = OverallOffset;
            // Every target weighs the same here and TargetInfluenceH and TargetInfluenceV are
            // never read, unlike ProCamera2D, which weights each target by its influence.
            foreach (var t in CameraTargets) c += ((Vector2)t.TargetTransform.position + t.TargetOffset) / CameraTargets.Count;
            var b = GetComponent<ProCamera2DNumericBoundaries>();
            Camera cam = GetComponent<Camera>();
            if (b != null && cam != null)
            {
                float half = cam.orthographicSize * cam.aspect, lo = b.LeftBoundary + half, hi = b.RightBoundary - half;
                c.x = lo > hi ? (lo + hi) / 2 : Mathf.Clamp(c.x, lo, hi);
            }
            transform.position = new Vector3(c.x, c.y, transform.position.z);
        }

        // Changes the camera's size by zoomAmount at once (the duration and easing of the move are not played).
        public void Zoom(float zoomAmount, float duration = 1f, EaseType easeType = EaseType.EaseInOut)
        {
            Camera cam = GetComponent<Camera>();
            if (cam != null) cam.orthographicSize += zoomAmount;
        }
    }

    public class ProCamera2DNumericBoundaries : MonoBehaviour
    {
        public float LeftBoundary = -10f;
        public float RightBoundary = 10f;
    }

    public class ProCamera2DShake : MonoBehaviour
    {
        /// <summary>
        /// The body is empty, so nothing shakes; in ProCamera2D this plays the named shake preset
        /// on the camera.
        /// </summary>
        public void ShakeUsingPreset(string presetName) { }
    }
}
