using UnityEngine;

namespace Utils {
    public static class UniqueNameGenerator {

        private static readonly string[] _realNames = { "Hannah", "Maya", "Julie", "Marie", "Emily", "Sharon", "Lina", "Ella", "Grace", "Karen", "Zoe", "Lilly", "David", "Ben", "John", "Frank", "Hans", "Alex", "Dima", "Thomas", "Ethan", "Noah", "Martin", "Andrea", "Marc", "Joe", "Maria", "Max", "James", "Jack", "Pete", "Tom", "Jacques", "Pierre", "Philippe", "Clair", "Eddie", "George", "Dana", "Shelly", "Stan", "Eric" };
        private static readonly string[] _fakeNames = { "Aseia", "Frilillan", "Asterid", "Galoadia", "Seildan", "Freirith", "Nydorev", "Tedrinnor", "Yeicia", "Ziaand", "Prin", "Nydoegan", "Greria", "Dryssa", "Dret", "Qigobwyn", "Ethaudda", "Erohard", "Galalessa", "Gwetram", "Afalecien" };
        /// <summary>
        /// Adjective and noun are joined with no space, so entries should stay capitalised to keep
        /// both words readable.
        /// </summary>
        private static readonly string[] _adjectives = { "Superb", "Military", "Toxic", "Magnetic", "Ultimate", "Mighty", "Blind", "Crimson", "Average", "Famous", "Wounded", "Deadly", "Death", "Danger", "Massive", "Big", "Tiny", "Small", "Metal", "Shiny", "Rusty", "Awesome", "Long", "Short", "Clean", "Black", "Blue", "Red", "Green", "White", "Dead", "Brave", "Proud", "Angry", "Mad", "Scary" };
        private static readonly string[] _nouns = { "Bullet", "Chameleon", "Smasher", "Monkey", "Freak", "Blaze", "Tornado", "Defender", "Cyborg", "Machine", "Storm", "Dragon", "Shield", "Bomb", "Sword", "Gun", "Flame", "Tank", "Jet", "Mech", "Ally", "Ship", "Penny", "Soldier", "Fighter", "Danger", "Fire", "Fight", "Major", "Rifle", "Grunt", "Robot", "Army", "Killer", "War", "Clash", "Crash", "Kaiju", "Monster" };

        /// <summary>
        /// Create a unique bot name
        /// </summary>
        /// <returns></returns>
        public static string GenerateBotName() {
            // 50/50
            return Random.Range(0, 2) == 0 ?
                InternalGenerateName(true) :
                InternalGenerateDescriptiveName();
        }

        /// <summary>
        /// Create a unique player name
        /// </summary>
        /// <returns></returns>
        public static string GeneratePlayerName() {
            return InternalGenerateDescriptiveName();
        }

        /// <summary>
        /// Internal implementation for generating bot names
        /// </summary>
        /// <param name="useRealNames"></param>
        /// <returns></returns>
        private static string InternalGenerateName(bool useRealNames = true) {
            // Determine which word set to use
            var usedWordSet = useRealNames ? _realNames : _fakeNames;

            var randomWord = usedWordSet[Random.Range(0, usedWordSet.Length)];

            // Lower case 
            randomWord = Random.Range(0, 2) == 0 ? 
                randomWord : 
                randomWord.ToLower();

            // Add a random letter to the end
            randomWord += (Random.Range(0, 3) == 0) ? 
                ((char)Random.Range((int)'A', (int)'Z' + 1)).ToString() : 
                string.Empty;

            // Add random numbers (a number between 1 and 999)
            randomWord += (Random.Range(0, 4) == 0) ? 
                Random.Range(1, 1000).ToString() : 
                string.Empty;

            // Return
            return randomWord;
        }

        /// <summary>
        /// Internal implementation for generating descriptive names
        /// </summary>
        /// <returns></returns>
        private static string InternalGenerateDescriptiveName() {

            // Add adjective first and then noun
            var nameAppendCombination = _adjectives[Random.Range(0, _adjectives.Length)] + _nouns[Random.Range(0, _nouns.Length)];

            // Add random numbers (a number between 1 and 999)
            nameAppendCombination += (Random.Range(0, 4) == 0) ? 
                Random.Range(1, 1000).ToString() : 
                string.Empty;

            return nameAppendCombination;
        }
    }
}
