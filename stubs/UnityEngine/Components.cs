// Stands in for the Unity engine: the physics body, cameras, renderers and UI controls the scripts
// use. Renderers and UI hold their values and draw nothing.
namespace UnityEngine
{
    /// <summary>
    /// Mass 1, no world gravity and no collisions. Forces and torques added since the last step act
    /// in the next one.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;
        public float angularVelocity;

        private Vector2 force;
        private float torque;

        public void AddForce(Vector2 f)
        {
            force += f;
        }

        public void AddTorque(float t)
        {
            torque += t;
        }

        internal void Step(float dt)
        {
            velocity = (velocity + force * dt) * (1 / (1 + drag * dt));
            angularVelocity += torque * dt;
            force = Vector2.zero;
            torque = 0;
            Vector3 p = transform.position;
            transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
            transform.angle += angularVelocity * dt;
        }
    }

    public class Camera : Component
    {
        /// <summary>
        /// The camera whose object is tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.objects.Find(o => o.tag == "MainCamera")?.GetComponent<Camera>();
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1);
    }

    public class LineRenderer : Component
    {
        public Color startColor = new Color(1, 1, 1);
        public Color endColor = new Color(1, 1, 1);
        public float widthMultiplier = 1;
        public Vector3[] positions = new Vector3[0];

        public void SetPositions(Vector3[] newPositions)
        {
            positions = (Vector3[])newPositions.Clone();
        }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate;
        public float startSize;
        public float startSpeed;
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// The value stays within minValue and maxValue.
    /// </summary>
    public class Slider : Component
    {
        public float minValue;
        public float maxValue = 1;

        private float current;

        public float value
        {
            get => current;
            set => current = Mathf.Clamp(value, minValue, maxValue);
        }
    }

    public class InputField : Component
    {
        public string text = "";
    }

    public class Text : Component
    {
        public string text = "";
    }
}
