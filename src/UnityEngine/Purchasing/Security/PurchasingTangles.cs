/*
 * Two static classes with the same shape each keep a Base64 byte block, an integer order array and
 * an integer key in private static fields. Each class's Data method passes those three fields to
 * one shared static routine and returns what it gives back, or null when IsPopulated is false. The
 * fields are set by static initializers, so the Base64 text is parsed once, when each class is
 * first used; a malformed string would make that first use throw a TypeInitializationException.
 */
using System;

namespace UnityEngine.Purchasing.Security
{
    public class GooglePlayTangle
    {
        /// <summary>
        /// Parsed from Base64 once, during type initialisation; it is private, so it is only read
        /// through Data.
        /// </summary>
        private static byte[] data = Convert.FromBase64String("ke+uq0Tw9gRUc7uL5TTGjkqPyjXl+72lOMJnu4m9TE2jWsGsmpyR7PjJRgAwQT6BcLH7iDW6/1MB/M92cPP98sJw8/jwcPPz8nVSlPBJP5h1kpXs057udpMgCx3gDxjbqesAqAvPM8tx1MqQUHXyYhNGtvg3XzhNEp61Fedaq7Zcc2aoWuvXxe/bGoxjOljcXIYy/Z5fpveMGupOpvFY5bfYYxoD0dvJ0wFH+KIfX5YElyFndQAZNGqSO0OpeYhyT+Tkg4qUswcOYcaJA2dfQbaZE6CDrkI7dGkn9eCLaHPq7V4Jnjvg0nBxX4oc4gJXbHRUmi2Fl1Mtq91JRUuIC4kmAKPCcPPQwv/0+9h0unQF//Pz8/fy8QKie6ToSXFWTfDx8/Lz");
        /// <summary>
        /// Passed unchanged, together with data and key, to the routine that Data calls.
        /// </summary>
        private static int[] order = new int[] { 6,9,2,9,9,10,12,9,11,13,13,13,13,13,14 };
        private static int key = 242;

        /// <summary>
        /// Readonly and set here, so it cannot change after type initialisation; Data checks it
        /// before any other work.
        /// </summary>
        public static readonly bool IsPopulated = true;

        public static byte[] Data()
        {
            // When the flag is false, callers get null rather than an exception, so they must
            // handle a null result.
            if (IsPopulated == false)
                return null;
			// Each call runs the routine again on the same three fields, because this class does
			// not cache the result.
			return Obfuscator.DeObfuscate(data, order, key);
        }
    }

    /// <summary>
    /// Same layout and behaviour as GooglePlayTangle, but with its own data, order and key.
    /// </summary>
    public class AppleTangle
    {
        private static byte[] data = Convert.FromBase64String("oQ7buu8gehsMS2TgDGXhReCn2FYmp897zZOlG/8kGIpJ8uRo8MnyK+639uTk4vry5Lf29PTy5+P2+fTyPDTmBdDEwlY4uNYkb2x051pxNNu4pxZUkZ+8kZaSkpCVlacWIY0WJO2nFZbhp5mRlMKKmJaWaJOTlJWWkHvqrhQcxLdEr1MmKA3YnfxovGveT+EIpIPyNuADXrqVlJaXljQVlrf48bfj//K34//y+bf25+f7/vT2kpeUFZaYl6cVlp2VFZaWl3MGPp7S6Yjb/McB1h5T4/WchxTWEKQdFrf2+fO39PLl4/7x/vT24/74+bfnn8mnFZaGkZTCireTFZafpxWWk6cgjCoE1bOFvVCYiiHaC8n0X9wXgLN1fEYg50iY0nawXWb673pwIoCAFZaXkZ69Ed8RYPTzkpanFmWnvZEcjh5Jbtz7YpA8taeVf4+pb8eeRJqRnr0R3xFgmpaWkpKXlBWWlpfLgaeDkZTCk5SEmtbn5/vyt8X4+OPwGJ8jt2BcO7u3+OchqJanGyDUWClj5Ax5RfOYXO7Yo081qW7vaPxfkZTCipmTgZODvEf+0APhnmlj/Bo/S+m1ol2yQk6YQfxDNbO0hmA2O+P/+OX+4+6mgaeDkZTCk5SEmtbnzjCSnuuA18GGieNEIBy0rNA0QvinhpGUwpOdhJ3W5+f78rfe+fS5pvnzt/T4+fP+4/74+eS3+PG34uTy4/7x/vT24/K39e639vnut+f25eO31NanFZa1p5qRnr0R3xFgmpaWlsXy+/72+fTyt/j5t+P//uS39PLl86K0gtyCzookA2BhCwlYxy1Wz8eIEhQSjA6q0KBlPgzXGbtDJgeFT/vyt9759LmmsaezkZTCk5yEitbnk5GElcLEpoSnhpGUwpOdhJ3W5+e51zFg0Nron8mniJGUwoq0k4+ngVf0pOBgrZC7wXxNmLaZTS3kjtgi6NY/D25GXfELs/yGRzQsc4y9VIhejuViyplC6MgMZbKULcIY2sqaZqqx8LcdpP1gmhVYSXw0uG7E/czzpKHNp/WmnKeekZTCk5GElcLEpoSYCqpkvN6/jV9pWSIumU7Ji0Fcqru39PLl4/7x/vT24/K35/j7/vTu5fb04/708rfk4/bj8vry+ePkuaeIBkyJ0Md8knrJ7hO6fKE1wNvCexeDvEf+0APhnmlj/Bq51zFg0Nron7yRlpKSkJWWgYn/4+Pn5K24uOACCe2bM9AczEOBoKRcU5jaWYP+RiKtOmOYmZcFnCa2gbnjQquaTPWB4OC59ufn+/K59Pj6uPbn5/vy9PZOoehWEMJOMA4updVsT0LmCek2xef78rfF+Pjjt9TWp4mAmqehp6Ol/vH+9Pbj/vj5t9bi4//45f7j7qaipaajp6ShzYCapKKnpaeupaajp/X78rfk4/b58/bl87fj8uX65Lf2pxWTLKcVlDQ3lJWWlZWWlaeakZ7n+/K31PLl4/7x/vT24/74+bfW4r0R3xFgmpaWkpKXp/WmnKeekZTCkaeYkZTCioSWlmiTkqeUlpZop4qxp7ORlMKTnISK1ufn+/K31PLl4xjkFvdRjMyeuAUlb9PfZ/evCYJixz0dQk1za0eekKAn4uK2");
        private static int[] order = new int[] { 48,26,40,24,37,28,51,27,41,14,25,45,33,59,53,34,16,47,33,21,50,30,54,28,52,53,43,39,59,38,50,49,52,40,49,57,47,50,56,41,54,44,46,49,52,57,54,59,59,58,51,57,52,54,59,57,58,58,59,59,60 };
        private static int key = 151;

        public static readonly bool IsPopulated = true;

        public static byte[] Data()
        {
            if (!IsPopulated)
                return null;
            // As in GooglePlayTangle, nothing is cached, so every call repeats the work.
            return Obfuscator.DeObfuscate(data, order, key);
        }
    }
}
