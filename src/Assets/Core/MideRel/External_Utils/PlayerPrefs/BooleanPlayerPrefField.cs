/*
 * Exposes a stored boolean as a field that can stand directly in boolean contexts. It reads and
 * writes through PlayerPrefUtil's integer-backed boolean helpers, and every operator goes through
 * the cached Value, so the first use loads from storage. Equality between two fields is identity,
 * while comparison with a bool compares the stored value.
 */
using Assets.Scripts.Utils;

namespace Assets.Core.MideRel.External_Utils.PlayerPrefs
{
    public class BooleanPlayerPrefField : BasePlayerPrefField<bool>
    {
        public BooleanPlayerPrefField(string playerPrefKey, bool defaultValue = false) : base(playerPrefKey, defaultValue) { }
        
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Two fields are equal only when they are the same instance, which matches the reference
        /// hash from GetHashCode, even if they share a key.
        /// </summary>
        protected bool Equals(BooleanPlayerPrefField other)
        {
            return ReferenceEquals(other, this);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((BooleanPlayerPrefField)obj);
        }

        protected override bool GetPlayerPrefData()
        {
            return PlayerPrefUtil.GetBoolean(PlayerPrefKey, DefaultValue);
        }

        protected override void SetPlayerPrefData(bool value)
        {
            PlayerPrefUtil.SetBoolean(PlayerPrefKey, value);
        }

        /// <summary>
        /// With true and false defined, a field can be the condition of an if or a ternary without
        /// a cast.
        /// </summary>
        public static bool operator true(BooleanPlayerPrefField b)
        {
            return b.Value;
        }

        public static bool operator false(BooleanPlayerPrefField b)
        {
            return !b.Value;
        }

        public static explicit operator bool(BooleanPlayerPrefField b)
        {
            return b.Value;
        }

        public static bool operator !(BooleanPlayerPrefField b)
        {
            return !b.Value;
        }

        public static bool operator ==(BooleanPlayerPrefField b1, bool b2)
        {
            // A null field equals neither true nor false, so != with a null field yields true.
            if ((object)b1 == null) return false;

            return b1.Value == b2;
        }

        public static bool operator !=(BooleanPlayerPrefField b1, bool b2)
        {
            return !(b1 == b2);
        }
    }
}
