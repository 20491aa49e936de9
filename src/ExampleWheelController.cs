using UnityEngine;

/// <summary>
/// Spins a wheel with the arrow keys and feeds its spin to a motion-vector shader.
/// </summary>
public class ExampleWheelController : MonoBehaviour
{
    static class Uniforms
    {
        /// <summary>
        /// The property ID is looked up once rather than by name every frame.
        /// </summary>
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    public float acceleration;
    public Renderer motionVectorRenderer;

    Rigidbody m_Rigidbody;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raises Unity's default angular velocity cap of 7 rad/s so the wheel can spin fast.
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    void Update()
    {
        // Basic wheel physics
        if (Input.GetKey(KeyCode.UpArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0f, 0f), ForceMode.Acceleration);
        else if (Input.GetKey(KeyCode.DownArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0f, 0f), ForceMode.Acceleration);

        // Motion vector shader control - this is just to provide easier testing to the user, this
        // isn't used in the rendering code otherwise. Creating/modifying a material at runtime
        // will be slow and may trigger some garbage collection.
        float wheelAngularVelocity = -m_Rigidbody.angularVelocity.x / 100f;

        // Spin is divided by 100 and clamped to ±0.25, so the shader saturates from 25 rad/s (100
        // rad/s gives -1, clamped to -0.25).
        if (motionVectorRenderer)
        {
            // Note that because there's some smoothing in the shader code this won't produce
            // a wheel spinning at the right speed, but it will show the effect working

            // Assume that the shader is already set up properly
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(wheelAngularVelocity, -0.25f, 0.25f));
        }
    }
}
