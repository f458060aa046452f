namespace Assets.Scripts.Utils
{
    public static class TweenEases
    {
        public enum EaseType
        {
            linear
        }

        /// <summary>
        /// Maps progress t (0..1) through the ease; linear is the only one in use.
        /// </summary>
        public static float Evaluate(EaseType ease, float t)
        {
            return t;
        }
    }
}
