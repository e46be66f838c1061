/*
 * Exposes one scene camera through static members: Awake stores the component's Camera and the
 * instance in static fields, and OnDestroy clears them, so static helpers reach whichever instance
 * woke last. The Req methods only set public request fields on that instance and need one to
 * exist.
 */
using UnityEngine;

public class camera_script_base : MonoBehaviour
{
    public float rot_speed_ = 0f;
    public CTimer rot_timer_ = 0;
    static Camera m_Camera = null;
    static camera_script_base m_instance = null;
    public bool camera_change_req_ = false;
    public int camera_type_ = 0;
    public bool camera_zoom_req_ = false;
    public int camera_zoom_type_ = 0;

    public static void ReqRot(float speed)
    {
        m_instance.rot_speed_ = speed;
        // A new rotation request also restarts rot_timer_ from zero.
        m_instance.rot_timer_ = 0f;
    }

    public static void ReqCameraChange()
    {
        m_instance.camera_change_req_ = true;
    }

    public static void ReqCameraZoom()
    {
        m_instance.camera_zoom_req_ = true;
    }

    public Camera getCamera()
    {
        return GetComponent<Camera>();
    }

    public static Vector3 ScreenToWorldPoint(Vector3 vec)
    {
        return m_Camera.ScreenToWorldPoint(vec);
    }

    public static Vector3 WorldToViewportPoint(Vector3 vec)
    {
        return m_Camera.WorldToViewportPoint(vec);
    }

    public static float GetCameraScreenLen(Vector3 position)
    {
        // Returns 0 while no camera is registered; GetRotation and GetPosition likewise fall back
        // to identity and the origin.
        if (m_Camera == null)
        {
            return 0f;
        }

        Quaternion rota_inv = m_Camera.transform.rotation;

        position -= m_Camera.transform.position;

        // Negating w of this unit quaternion gives the inverse rotation, turning the offset into
        // camera space.
        rota_inv.w = -rota_inv.w;

        position = rota_inv * position;

        // Depth is returned as an absolute value: with an unrotated camera at the origin, points
        // at z 5 and z -5 both give 5.
        if (position.z < 0f)
        {
            position.z = -position.z;
        }

        return position.z;
    }

    //現在のカメラの回転を取得
    static public Quaternion GetRotation()
    {
        if (m_Camera == null)
        {
            return new Quaternion(0, 0, 0, 1);
        }
        return m_Camera.transform.rotation;
    }
    //現在のカメラの座標を取得
    static public Vector3 GetPosition()
    {
        if (m_Camera == null)
        {
            return new Vector3(0, 0, 0);
        }
        return m_Camera.transform.position;
    }

    public void Awake()
    {
        m_Camera = GetComponent<Camera>();
        m_instance = this;
    }

    public void OnDestroy()
    {
        m_Camera = null;
        m_instance = null;
    }
}
