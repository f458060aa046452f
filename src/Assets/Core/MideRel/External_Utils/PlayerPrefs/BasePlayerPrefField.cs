/*
 * Persists one value under a fixed preferences key, reading it lazily and caching it in memory.
 * Subclasses supply the storage format through GetPlayerPrefData and SetPlayerPrefData. Value
 * calls the reader only on the first get and calls the writer on every set, so later reads come
 * from the cache even if storage changes underneath.
 */
namespace Assets.Core.MideRel.External_Utils.PlayerPrefs
{
    public abstract class BasePlayerPrefField<T>
    {
        protected readonly string PlayerPrefKey;
        private bool _hasValue;
        private T _cache;
        protected readonly T DefaultValue;

        protected abstract T GetPlayerPrefData();
        protected abstract void SetPlayerPrefData(T value);

        public BasePlayerPrefField(string playerPrefKey, T defaultValue)
        {
            // A key rejected by StringUtil.IsNullOrEmpty stops construction before any field is
            // assigned.
            if (StringUtil.IsNullOrEmpty(playerPrefKey))
            {
                throw new System.Exception("Player pref key must not be null or empty");
            }

            PlayerPrefKey = playerPrefKey;
            DefaultValue = defaultValue;
        }

        public T Value
        {
            get
            {
                if (_hasValue)
                {
                    return _cache;
                }

                _cache = GetPlayerPrefData();
                _hasValue = true;
                return _cache;
            }
            set
            {
                SetPlayerPrefData(value);
                _cache = value;
                _hasValue = true;
            }
        }
    }
}
