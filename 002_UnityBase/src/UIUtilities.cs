using UnityEngine;
using System.Collections;

namespace UnityBase
{
    /// <summary>
    /// UI-facing wrappers that buttons call through to GameManager.instance. This needs a
    /// GameManager to have already run Awake.
    /// </summary>
    public class UIUtilities : MonoBehaviour
    {
        /// <summary>
        /// A press shrinks the object to 97% of its size for 0.2 seconds. For example, a scale of 1
        /// becomes 0.97.
        /// </summary>
        private float scaleFactor = 0.97f;
        private float scaleTime = 0.2f;
        private float height, width;
        private GameObject obj;

        /// <summary>
        /// Delete PlayerPrefs from the game
        /// </summary>
        public void DeletePreferences()
        {
            GameManager.instance.DeletePreferences();
        }

        /// <summary>
        /// Delete the save file for a user
        /// </summary>
        public void DeleteUserData()
        {
            GameManager.instance.DeleteCurrentUserData();
        }

        /// <summary>
        /// Swith on the Time for the pause menu
        /// </summary>
        public void SwitchOnPause()
        {
            // Only a timeScale of 0 counts as paused. Any other value, including slow motion,
            // switches to paused.
            if (Time.timeScale == 0)
            {
                Time.timeScale = 1;
            }
            else
            {
                Time.timeScale = 0;
            }

        }

        /// <summary>
        /// Turn on any gameObject which is used for popups
        /// </summary>
        /// <param name="obj">GameObject to switch on or off</param>
        public void SwitchOnActiveGameObject(GameObject obj)
        {
            if (obj.activeInHierarchy)
            {
                obj.SetActive(false);
            }
            else
            {
                obj.SetActive(true);
            }
        }

        /// <summary>
        /// Check player prefs if sound is on or off then set the oppisite
        /// sends info to GameManager.cs to set the bool isSoundOn to true or false
        /// </summary>
        public void SwitchOnSound()
        {
            // This reads the stored setting and writes its opposite, which raises the sound change
            // flag.
            if (GameManager.instance.GetIsSoundOn()) GameManager.instance.SetSound(false);
            else GameManager.instance.SetSound(true);
        }

        /// <summary>
        /// Set the sound bool isSoundOn to true which matches PlayerPrefs "Sound" bool to true
        /// </summary>
        public void SetSoundOn()
        {
            GameManager.instance.SetSound(true);
        }

        /// <summary>
        /// Set the sound bool isSoundOn to false which matches PlayerPrefs "Sound" bool to false
        /// </summary>
        public void SetSoundOff()
        {
            GameManager.instance.SetSound(false);
        }

        /// <summary>
        /// Check player prefs if music is on or off then set the oppisite
        /// sends info to GameManager.cs to set the bool isMusicOn to true or false
        /// </summary>
        public void SwitchOnMusic()
        {
            if (GameManager.instance.GetIsMusicOn()) GameManager.instance.SetMusic(false);
            else GameManager.instance.SetMusic(true);
        }

        /// <summary>
        /// Set the music bool isMusicOn to true which matches PlayerPrefs "Music" bool to true
        /// </summary>
        public void SetMusicOn()
        {
            GameManager.instance.SetMusic(true);
        }

        /// <summary>
        /// Set the music bool isMusicOn to false which matches PlayerPrefs "Music" bool to false
        /// </summary>
        public void SetMusicOff()
        {
            GameManager.instance.SetMusic(false);
        }

        /// <summary>
        /// Set the music level between 0, and 1
        /// 0 - no music
        /// 1 - full volume
        /// </summary>
        /// <param name="vol">Level of volume to set music to</param>
        public void SetMusicVolume(float vol)
        {
            GameManager.instance.SetMusicVolume(vol);
        }

        /// <summary>
        /// Set the sound level between 0, and 1
        /// 0 - no sound
        /// 1 - full volume
        /// </summary>
        /// <param name="vol">Level of volume to set sound to</param>
        public void SetSoundVolume(float vol)
        {
            GameManager.instance.SetSoundVolume(vol);
        }

        /// <summary>
        /// Close the game
        /// </summary>
        public void ExitApp()
        {
            Application.Quit();
        }

        /// <summary>
        /// Open a URL within the Modules, GameOptions, AppOptions buttons
        /// </summary>
        /// <param name="Link"> URL link </param>
        public void OpenLink(string Link)
        {
            Application.OpenURL(Link);
        }

        /// <summary>
        /// Apply scale to a object to create a button highlight without an event trigger
        /// </summary>
        /// <param name="n">Gameobject to scale</param>
        public void ScaleButton(GameObject n)
        {
            // The target and size are kept in fields that Scale reads before its first yield, so a
            // second press during the scale leaves the first one's object alone.
            obj = n;

            width = obj.GetComponent<RectTransform>().localScale.x * scaleFactor;
            height = obj.GetComponent<RectTransform>().localScale.y * scaleFactor;

            // The coroutine is started by name, so renaming Scale breaks this call without a
            // compile error.
            StartCoroutine("Scale");
        }

        /// <summary>
        /// Scales the button for set amount for certain amount of time
        /// </summary>
        IEnumerator Scale()
        {
            // The size is captured when the coroutine runs, after the shrink targets were computed
            // from the same scale.
            GameObject target = obj;
            Vector3 prevSize = target.GetComponent<RectTransform>().localScale;

            // The z scale is set to 0 while shrunk and comes back from prevSize afterwards, so a
            // press on a button that is still shrunk leaves it to the first press to restore.
            if (prevSize.z == 0)
            {
                yield break;
            }
            target.GetComponent<RectTransform>().localScale = new Vector3(width, height, 0);

            yield return new WaitForSeconds(scaleTime);

            target.GetComponent<RectTransform>().localScale = prevSize;
        }

        /// <summary>
        /// Load a scene by calling the GameManager to allow for non async scene loading
        /// </summary>
        public void LoadScene(string name)
        {
            GameManager.instance.LoadScene(name);
        }

        /// <summary>
        /// Load a scene by calling the GameManager to allow for async scene loading
        /// </summary>
        public void LoadSceneWithLoading(string name)
        {
            GameManager.instance.LoadSceneWithLoading(name);
        }

        /// <summary>
        /// Load the last scene
        /// </summary>
        public void LoadLastScene()
        { 
            GameManager.instance.LoadLastScene();
        }
    }
}
