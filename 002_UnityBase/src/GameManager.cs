using System.Collections;

using UnityEngine;
using UnityEngine.SceneManagement;

using System;
using System.IO;
using System.Text;

namespace UnityBase
{
    /// <summary>
    /// Each Awake overwrites the static instance, so the most recently awakened GameManager is the
    /// one other scripts reach.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public static GameManager instance = null;

        //Default access variables for Sound and Music
        #region Access Variables
        private bool isLoggedIn = false;
        private bool isSoundOn = true;
        private bool isMusicOn = true;
        private bool feedbackSubmitted = false;

        /// <summary>
        /// This is the volume returned when no volume has been saved yet.
        /// </summary>
        private const float VOL_MAX = 1f;    

        /// <summary>
        /// These flags are raised by setters and cleared when they are read through the Check
        /// methods.
        /// </summary>
        private bool soundChange = false;
        private bool musicChange = false;
        #endregion

        private string playerID;
        private string saveFilePath = "";

        private string currentScene;
        private string lastScene;
        
        //Timing Variables
        public const string dateTimeFormat = "MM/dd/yyyy HH:mm:ss.fff";

        private string levelStartTime;
        private string sessionStart;

        private void Awake()
        {
            instance = this;
        }

        #region GetFunctions

        /// <summary>
        /// Checks to see if the player has logged in
        /// </summary>
        /// <returns>Returns true if player is logged in and passed registration</returns>
        public bool GetIsLoggedIn()
        {
            // PlayerPrefs overrides the cached field whenever the key exists. The field is only
            // the fallback before the first save.
            if (PlayerPrefs.HasKey("LoggedIn"))
            {
                isLoggedIn = Convert.ToBoolean(PlayerPrefs.GetInt("LoggedIn"));
                return isLoggedIn;
            }
            else
                return isLoggedIn;
        }

        /// <summary>
        /// Get name of player currently playing.
        /// </summary>
        /// <returns>Returns name of player</returns>
        public string GetPlayerID()
        {
            // This returns an empty string when no ID has been stored.
            playerID = PlayerPrefs.GetString("PlayerID");
            return playerID;
        }

        /// <summary>
        /// Get current scene
        /// </summary>
        /// <returns>Returns name of current scene</returns>
        public string GetCurrentScene()
        {
            return currentScene;
        }
        public string GetPreviousScene()
        {
            return lastScene;
        }

        

        /// <summary>
        /// If sound is on or off which matches PlayerPrefs "Sound" bool
        /// (PlayerPrefs Key="Sound" Bool)
        /// </summary>
        /// <returns>Returns true when sound is on</returns>
        public bool GetIsSoundOn()
        {
            // Bools are saved as ints (0 or 1) because PlayerPrefs has no bool type.
            if (PlayerPrefs.HasKey("Sound"))
                return isSoundOn = Convert.ToBoolean(PlayerPrefs.GetInt("Sound"));
            else
                return isSoundOn;
        }

        /// <summary>
        /// If sound is on or off whic matches PlayerPrefs "Music" bool
        /// (PlayerPrefs Key="Music" Bool)
        /// </summary>
        /// <returns>Returns true when music is on</returns>
        public bool GetIsMusicOn()
        {
            if (PlayerPrefs.HasKey("Music"))
                return isMusicOn = Convert.ToBoolean(PlayerPrefs.GetInt("Music"));
            else
                return isMusicOn;
        }

        public bool GetFeedbackSubmitted()
        {
            if (PlayerPrefs.HasKey("Feedback"))
                return feedbackSubmitted = Convert.ToBoolean(PlayerPrefs.GetInt("Feedback"));
            else
                return feedbackSubmitted;
        }

        /// <summary>
        /// Get current sound vol for main game
        /// </summary>
        /// <returns>Returns level of volume</returns>
        public float GetSoundVolume()
        {
            // The stored value is returned as it is, and is only range-checked when written
            // through SetSoundVolume.
            if (PlayerPrefs.HasKey("SoundVolume"))
                return PlayerPrefs.GetFloat("SoundVolume");
            else
                return VOL_MAX;
        }

        /// <summary>
        /// Get current music vol for main game
        /// </summary>
        /// <returns>Returns level of volume</returns>
        public float GetMusicVolume()
        {
            if (PlayerPrefs.HasKey("MusicVolume"))
                return PlayerPrefs.GetFloat("MusicVolume");
            else
                return VOL_MAX;
        }

        /// <summary>
        /// Get the start time for the level
        /// </summary>
        public string GetLevelStart()
        {
            return levelStartTime;
        }

        public string GetSessionStart()
        {
            return sessionStart;
        }

        public string GetSavePath()
        {
            return saveFilePath;
        }
        #endregion

        #region SetFunctions
        /// <summary>
        /// Set it player is logged in to the game or not
        /// </summary>
        /// <param name="val">True - logged in | False - not logged in</param>
        public void SetLoggedIn(bool val)
        {
            isLoggedIn = val;

            // The int stored here is what GetIsLoggedIn converts back to a bool.
            if (val)
            {
                PlayerPrefs.SetInt("LoggedIn", 1);
            }
            else
                PlayerPrefs.SetInt("LoggedIn", 0);
        }
        /// <summary>
        /// Set the name of the player
        /// </summary>
        /// <param name="name">Name of player</param>
        public void SetPlayerID(string name)
        {
            playerID = name;

            //Set file path for user
            saveFilePath = Application.persistentDataPath + "/" + name + ".dat";

            PlayerPrefs.SetString("PlayerID", playerID);
        }

        public void SetSavePath()
        {
            // This uses the in-memory playerID, which stays null until SetPlayerID or GetPlayerID
            // has run.
            saveFilePath = Application.persistentDataPath + "/" + playerID + ".dat";
        }

        public void SetSessionStart()
        {
            sessionStart = System.DateTime.Now.ToString(dateTimeFormat);
        }

        /// <summary>
        /// Set if sound is on or off which matches PlayerPrefs "Sound" bool
        /// (PlayerPrefs Key="Sound" Bool)
        /// </summary>
        /// <param name="val">True - sound is on</param>
        public void SetSound(bool val)
        {
            if (val)
                PlayerPrefs.SetInt("Sound", 1);
            else
                PlayerPrefs.SetInt("Sound", 0);

            // The value is read back from PlayerPrefs so the field always matches what was stored.
            isSoundOn = Convert.ToBoolean(PlayerPrefs.GetInt("Sound"));

            soundChange = true;
        }

        /// <summary>
        /// Set if music is on or off which matches PlayerPrefs "Music" bool
        /// (PlayerPrefs Key="Music" Bool)
        /// </summary>
        /// <param name="val">True - music is on</param>
        public void SetMusic(bool val)
        {
            if (val)
                PlayerPrefs.SetInt("Music", 1);
            else
                PlayerPrefs.SetInt("Music", 0);

            isMusicOn = Convert.ToBoolean(PlayerPrefs.GetInt("Music"));

            musicChange = true;
        }

        public void SetFeedbackSubmitted(bool val)
        {
            if (val)
                PlayerPrefs.SetInt("Feedback", 1);
            else
                PlayerPrefs.SetInt("Feedback", 0);

            feedbackSubmitted = Convert.ToBoolean(PlayerPrefs.GetInt("Feedback"));
        }

        /// <summary>
        /// Set the sound volume for the main game
        /// </summary>
        /// <param name="volume">Level of volume to set sound to</param>
        public void SetSoundVolume(float volume)
        {
            // Only volumes from 0 to 1 inclusive are accepted. Anything outside that range throws
            // before PlayerPrefs is touched.
            if (volume < 0 || volume > 1)
                throw new ArgumentOutOfRangeException();

            PlayerPrefs.SetFloat("SoundVolume", volume);

            soundChange = true;
        }

        /// <summary>
        /// Set the music volume for the main game
        /// </summary>
        /// <param name="volume">Level of volume to set music to</param>
        public void SetMusicVolume(float volume)
        {
            if (volume < 0 || volume > 1)
                throw new ArgumentOutOfRangeException();

            PlayerPrefs.SetFloat("MusicVolume", volume);

            musicChange = true;
        }

        /// <summary>
        /// Set current time for level start
        /// </summary>
        /// <param name="startTime">Time at level start</param>
        public void SetLevelStartTime(string startTime)
        {
            levelStartTime = startTime;
        }

       
        /// <summary>
        /// Check if player set the music on or off
        /// </summary>
        /// <returns>Returns true if it was changed </returns>
        public bool CheckMusicSettingChange()
        {
            if (musicChange)
            {
                // The music flag stays true until the end of the frame, so every reader in this
                // frame sees the change.
                StartCoroutine(WaitToResetMusicChange());
                return true;
            }
            else
                return musicChange;
        }

        IEnumerator WaitToResetMusicChange()
        {
            yield return new WaitForEndOfFrame();
            musicChange = false;
        }

        /// <summary>
        /// Checkif player sets the sound on or off
        /// </summary>
        /// <returns>Returns true if it was changed</returns>
        public bool CheckSoundSettingChange()
        {
            if (soundChange)
            {
                // The sound flag, like the music flag, stays true until the end of the frame, so
                // every reader in this frame sees the change.
                StartCoroutine(WaitToResetSoundChange());
                return true;
            }
            else
                return soundChange;
        }

        IEnumerator WaitToResetSoundChange()
        {
            yield return new WaitForEndOfFrame();
            soundChange = false;
        }

        #endregion

        #region Scene Mangement
        /// <summary>
        /// Load a scene with a string
        /// </summary>
        /// <param name="sceneName">Name of scene to load</param>
        public void LoadScene(string sceneName)
        {
            // The active scene must be read before loading, because it becomes the previous scene.
            lastScene = SceneManager.GetActiveScene().name;
            SceneManager.LoadScene(sceneName);

            currentScene = sceneName;
        }

        /// <summary>
        /// Load a scene from the loading bar with a specific scene name
        /// </summary>
        /// <param name="sceneName">Name of scene to load</param>
        public void LoadSceneWithLoading(string sceneName)
        {
            lastScene = SceneManager.GetActiveScene().name;
            // The loading scene is shown first, and the target scene loads after it becomes
            // active.
            SceneManager.LoadScene("Loading");

            // currentScene is updated before the target scene has actually loaded.
            currentScene = sceneName;

            StartCoroutine(WaitForSceneLoad(sceneName));
        }

        IEnumerator WaitForSceneLoad(string scene)
        {
            // This waits until the loading scene is active, since LoadScene only switches scenes
            // on a later frame.
            yield return new WaitUntil(() => SceneManager.GetActiveScene().name == "Loading");
            StartCoroutine(LoadNewSceneAsync(scene));
        }

        IEnumerator LoadNewSceneAsync(string scene)
        {
            AsyncOperation async = SceneManager.LoadSceneAsync(scene);

            while (!async.isDone)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Load the last scene
        /// </summary>
        public void LoadLastScene()
        {
            // The previous scene is copied before lastScene is overwritten with the active scene.
            // The two are swapped, so calling this twice goes back and forth.
            currentScene = lastScene;

            lastScene = SceneManager.GetActiveScene().name;
            SceneManager.LoadScene(currentScene);
        }

        /// <summary>
        /// Load the last scene from the loading bar with loading screen
        /// </summary>
        public void LoadLastSceneWithLoading()
        {
            currentScene = lastScene;

            lastScene = SceneManager.GetActiveScene().name;
            SceneManager.LoadScene("Loading");

            StartCoroutine(WaitForSceneLoad(currentScene));
        }
        #endregion

        #region DataReset or Deletion

        /// <summary>
        /// Deletes the current user save file
        /// Deletion of the file does not delete the data in cloud for no connection
        /// </summary>
        public void DeleteCurrentUserData()
        {
            // Only the local file is removed. A missing file, or a path that was never set, is
            // just logged.
            if (File.Exists(saveFilePath))
                File.Delete(saveFilePath);
            else
                Debug.Log("User does not have save data or playerID has not been set");
        }

        /// <summary>
        /// Delete all the prefs that have been set
        /// </summary>
        public void DeletePreferences()
        {
            // This clears every key, including the login state and the player ID.
            PlayerPrefs.DeleteAll();
        }
        #endregion
    }
}
