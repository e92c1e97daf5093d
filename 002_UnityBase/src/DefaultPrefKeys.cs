/*
 * Constant PlayerPrefs key names, matching the literal keys GameManager reads and writes for
 * login, audio, player ID and feedback.
 */
using UnityEngine;

namespace UnityBase
{
    public static class DefaultPrefKeys
    {
        public const string PP_LOGGED_IN_KEY = "LoggedIn";
        public const string PP_SOUND_KEY = "Sound";
        /// <summary>
        /// Volume keys hold floats from 0 to 1; the other flag keys hold 0 or 1 ints.
        /// </summary>
        public const string PP_SOUND_VOL_KEY = "SoundVolume";
        public const string PP_MUSIC_KEY = "Music";
        public const string PP_MUSIC_VOL_KEY = "MusicVolume";
        public const string PP_PLAYER_ID_KEY = "PlayerID";
        public const string PP_FEEDBACK_KEY = "Feedback";
    }
}
