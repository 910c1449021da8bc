using UnityEngine;

namespace DeathLoop
{
    /// <summary>
    /// Follows target with a dead zone and keeps the view inside downLeft and topRight.
    /// </summary>
    public class CameraFollow : MonoBehaviour
    {
        [Header("Target")]
        public Transform target;

        [Header("Settings")]
        public float smoothTime = 0.2f;

        [Header("Dead Zone (Vùng Giữa)")]
        [Tooltip("Kích thước vùng ở giữa màn hình mà Camera sẽ KHÔNG di chuyển")]
        public Vector2 deadZoneSize = new Vector2(4f, 2f);

        [Header("Map Limits (Giới hạn bản đồ)")]
        public Vector3 downLeft, topRight;

        float camHeight, camWidth;
        private Vector3 currentVelocity;

        private void Start()
        {
        }

        /// <summary>
        /// Example: size 9 at aspect 16:9 gives camWidth 16 and camHeight 9; bounds 0 to 20 on x
        /// cut camWidth to 10, pinning the camera at x 10.
        /// </summary>
        public void SetupBoudaryCam(Vector3 downLeft, Vector3 topRight, float orthographicSize = 9f)
        {
            this.downLeft = downLeft;
            this.topRight = topRight;
            Camera camera = Camera.main;
            camera.orthographicSize = orthographicSize;
            camHeight = camera.orthographicSize;
            camWidth = camera.orthographicSize * camera.aspect;

            // Halving makes the clamp's min at most its max when the view is bigger than the
            // bounds.
            if (camHeight * 2 > topRight.y - downLeft.y)
            {
                camHeight = (topRight.y - downLeft.y) / 2f;
            }
            if (camWidth * 2 > topRight.x - downLeft.x)
            {
                camWidth = (topRight.x - downLeft.x) / 2f;
            }
        }

        /// <summary>
        /// Before SetupBoudaryCam runs, camWidth and camHeight are zero, so the camera centre is
        /// clamped to downLeft and topRight directly.
        /// </summary>
        private void FixedUpdate()
        {
            if (target == null) return;

            // 1. TÍNH TOÁN VỊ TRÍ TARGET (CÓ DEAD ZONE)
            Vector3 currentPos = CalculateTargetPosition();

            // Giữ nguyên tọa độ Z của Camera (quan trọng trong 2D)
            Vector3 desiredPos = target.position;
            desiredPos.z = transform.position.z;
            // The clamp is offset by the half-size so the frame edge, not the centre, stays inside
            // the bounds.
            desiredPos.x = Mathf.Clamp(currentPos.x, downLeft.x + camWidth, topRight.x - camWidth);  
            desiredPos.y = Mathf.Clamp(currentPos.y, downLeft.y + camHeight, topRight.y - camHeight);  
            // currentVelocity must persist between calls for SmoothDamp to ease.
            transform.position = Vector3.SmoothDamp(transform.position, desiredPos, ref currentVelocity, smoothTime);
        }

        // Logic tính toán vị trí Camera đích
        private Vector3 CalculateTargetPosition()
        {
            // The camera holds until the target leaves the box, then trails it at the box edge:
            // deadZoneSize.x 4, camera x 0, target x 6 gives desiredX 2.
            Vector3 camPos = transform.position;
            Vector3 targetPos = target.position;

            // Tính khoảng cách Target so với tâm Camera
            float diffX = targetPos.x - camPos.x;
            float diffY = targetPos.y - camPos.y;

            // Mặc định Camera đứng yên tại X, Y hiện tại
            float desiredX = camPos.x;
            float desiredY = camPos.y;

            // KIỂM TRA TRỤC X
            if (Mathf.Abs(diffX) > deadZoneSize.x)
            {
                if (diffX > 0) // Target phải
                    desiredX = targetPos.x - deadZoneSize.x;
                else           // Target trái
                    desiredX = targetPos.x + deadZoneSize.x;
            }

            // KIỂM TRA TRỤC Y
            if (Mathf.Abs(diffY) > deadZoneSize.y)
            {
                if (diffY > 0) // Target cao hơn
                    desiredY = targetPos.y - deadZoneSize.y;
                else           // Target thấp hơn
                    desiredY = targetPos.y + deadZoneSize.y;
            }
            return new Vector3(desiredX, desiredY, camPos.z);
        }

        // Vẽ vùng Dead Zone và Vùng Giới Hạn (Bounds) trong Editor để dễ nhìn
        private void OnDrawGizmos()
        {
            // 1. Vẽ Dead Zone (Màu vàng)
            Gizmos.color = Color.yellow;
            // deadZoneSize is a half-extent, so the drawn box is twice its size.
            Gizmos.DrawWireCube(transform.position, new Vector3(deadZoneSize.x * 2, deadZoneSize.y * 2, 0));
            
            // Vẽ đường biên bằng đường thẳng (Wire Square bị lỗi góc nghiêng)
            // Tính 4 đỉnh hình chữ nhật trong không gian 3D
            Vector3 v1 = new Vector3(topRight.x, downLeft.y, downLeft.z);
            Vector3 v2 = new Vector3(downLeft.x, topRight.y, downLeft.z);

            Gizmos.color = Color.green;
            Gizmos.DrawLine(downLeft, v1);
            Gizmos.DrawLine(v1, topRight);
            Gizmos.DrawLine(topRight, v2);
            Gizmos.DrawLine(v2, downLeft);
        }
    }
}
