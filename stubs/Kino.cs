// Stand-in of Kino.AnalogGlitch, a camera image effect: it holds its settings and renders nothing.
namespace Kino
{
    public class AnalogGlitch : UnityEngine.MonoBehaviour
    {
        public static AnalogGlitch Instance;

        public float scanLineJitter;
        public float verticalJump;
        public float horizontalShake;
        public float colorDrift;

        void Awake()
        {
            Instance = this;
        }
    }
}
