/*
 * Fits an orthographic camera so it shows at least a minimum area, refitting in Awake and whenever
 * Update sees the pixel rectangle change size. Width is measured as aspect times orthographicSize,
 * rounded up to two decimals, and height as orthographicSize.
 */
using System;
using UnityEngine;

namespace PsychoticBathtub.Camera
{
    [RequireComponent(typeof(UnityEngine.Camera))]
    public class ResponsiveOrthographicCamera : MonoBehaviour
    {
        [SerializeField]
        private float minVisibleSizeX = 9.6f;
        [SerializeField]
        private float minVisibleSizeY = 5.4f;

        private UnityEngine.Camera     _camera;
        private Rect    _cameraRect;

        private void Awake()
        {
            _camera     = GetComponent<UnityEngine.Camera>();
            _cameraRect = _camera.pixelRect;

            AdaptCameraSize();
        }

        private void Update()
        {
            // Refit only when a pixel dimension has changed, for example after a window resize.
            bool widthEquals = Math.Abs( _cameraRect.width - _camera.pixelRect.width ) <= 0.000000001;
            bool heightEquals = Math.Abs( _cameraRect.height - _camera.pixelRect.height ) <= 0.000000001;
            if (widthEquals && heightEquals) return;
            
            _cameraRect = _camera.pixelRect;
            AdaptCameraSize();
        }

        private void AdaptCameraSize()
        {
            float currentVisibleSizeX = Mathf.Ceil(_camera.aspect * _camera.orthographicSize * 100f) / 100f;
            float currentVisibleSizeY = _camera.orthographicSize;

            // Too narrow: grow until the width equals the minimum, so aspect 1 with size 6 becomes
            // size 9.6.
            if (currentVisibleSizeX < this.minVisibleSizeX)
            {
                currentVisibleSizeY     = this.minVisibleSizeX / _camera.aspect;
                _camera.orthographicSize = currentVisibleSizeY;
                currentVisibleSizeX     = Mathf.Ceil(_camera.aspect * _camera.orthographicSize * 100f) / 100f;
            }

            // Shrink only when both extents exceed their minimums.
            if (!(currentVisibleSizeX > this.minVisibleSizeX) ||
                !(currentVisibleSizeY > this.minVisibleSizeY)) return;
            
            // Shrink to whichever minimum is reached first: aspect 2 and size 6 give an
            // enlargement of (12 - 9.6) / 2 = 1.2 against a reduction of 0.6, so the size drops to
            // 5.4, leaving a width of 10.8.
            float enlargement = (currentVisibleSizeX - this.minVisibleSizeX) / _camera.aspect;
            float reduction = currentVisibleSizeY - this.minVisibleSizeY;
            if (enlargement < reduction)
            {
                currentVisibleSizeY     = this.minVisibleSizeX / _camera.aspect;
                _camera.orthographicSize = currentVisibleSizeY;
            }
            else
            {
                _camera.orthographicSize = this.minVisibleSizeY;
            }
        }
    }
}
