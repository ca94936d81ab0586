// Stand-in for the Unity engine: Rigidbody (moved by its velocity each physics step; no gravity).
using System;

namespace UnityEngine
{
    public sealed class Rigidbody : Component
    {
        private float m_Mass = 1f;
        private bool m_UseGravity = true;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get { return m_Mass; } set { m_Mass = value; } }
        public float drag { get; set; }
        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public bool isKinematic { get; set; }
        public bool freezeRotation { get; set; }
        public Vector3 centerOfMass { get; set; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity = velocity + Change(force, mode);
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            AddForce(transform.TransformDirection(force), mode);
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            // Torque changes angular velocity the way a force changes velocity, divided by mass in
            // Force and Impulse modes, whereas Unity uses the inertia tensor.
            angularVelocity = angularVelocity + Change(torque, mode);
        }

        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }

        public void MoveRotation(Quaternion rotation)
        {
            transform.rotation = rotation;
        }

        public void Sleep()
        {
            velocity = Vector3.zero;
            angularVelocity = Vector3.zero;
        }

        public void WakeUp()
        {
        }

        // The velocity change a force gives in one physics step.
        private Vector3 Change(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Impulse:
                    return force / m_Mass;
                case ForceMode.VelocityChange:
                    return force;
                case ForceMode.Acceleration:
                    return force * Time.fixedDeltaTime;
                default:
                    return force / m_Mass * Time.fixedDeltaTime;
            }
        }

        // One physics step: moves by velocity and turns by angular velocity (radians per second).
        internal void Step(float dt)
        {
            // Step ignores useGravity and drag, so velocity stays as set. Unity adds gravity when
            // useGravity is on and slows the body by its drag.
            if (isKinematic)
            {
                return;
            }
            transform.position = transform.position + velocity * dt;
            float speed = angularVelocity.magnitude;
            if (speed > 0f && !freezeRotation)
            {
                transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, angularVelocity / speed) * transform.rotation;
            }
        }
    }
}
