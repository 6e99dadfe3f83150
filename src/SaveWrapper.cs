/*
 * Static key-value store whose backing depends on IsUseWrapper, which returns Platform.steam. When
 * it is true, every key lives in one JSONObject that is loaded once from the ObscuredPrefs key
 * "saveGame", edited in memory, and marked dirty. The Update method of an instance of this
 * component writes the document back once it has been dirty for more than three seconds, and
 * OnDisable and OnLevelWasLoaded write any pending changes. When it is false, each call goes
 * straight to the matching ObscuredPrefs method. Strings are Base64-encoded only inside the JSON
 * document.
 */
using System;
using UnityEngine;
using JSON;

public class SaveWrapper : MonoBehaviour
{
    /// <summary>
    /// Single ObscuredPrefs key that holds the whole JSON document printed by StoreWrapper.
    /// </summary>
    public const string wrapperSaveName = "saveGame";

    /// <summary>
    /// Dirty flag, set by every Set and Delete call in wrapper mode and cleared only by Save.
    /// </summary>
    protected static bool saveChanged;
    /// <summary>
    /// Time.time when Update first saw the dirty flag; 0 means no timer is running.
    /// </summary>
    protected static float saveChangedTime;
    /// <summary>
    /// Stays null until the first LoadWrapper call and is then reused for the rest of the session.
    /// </summary>
    protected static JSONObject jsonSave = null;


    // DELETE VALUE
    public static void DeleteKey(string key)
    {
        if (SaveWrapper.IsUseWrapper()) {
            LoadWrapper();
            if (jsonSave.HasField(key))
                jsonSave.RemoveField(key);

            // The flag is set even when the key was absent, so the next Save still rewrites the
            // document.
            saveChanged = true;
        } else {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.DeleteKey(key);
        }
    }


    // GET VALUE
    public static float GetFloat(string key)
    {
        return GetFloat(key, 0f);
    }

    public static float GetFloat(string key, float defval)
    {
        if (SaveWrapper.IsUseWrapper()) {
            float ret = defval;
            LoadWrapper();
            // GetField returns false for a missing key, and the default is returned instead.
            if (jsonSave.GetField(ref ret, key))
                return ret;

            return defval;
        } else {
            return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat(key, defval);
        }
    }

    public static int GetInt(string key)
    {
        return GetInt(key, 0);
    }

    public static int GetInt(string key, int defval)
    {
        if (SaveWrapper.IsUseWrapper()) {
            int ret = defval;
            LoadWrapper();
            if (jsonSave.GetField(ref ret, key))
                return ret;

            return defval;
        } else {
            return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(key, defval);
        }
    }

    public static string GetString(string key)
    {
        return GetString(key, string.Empty);
    }

    public static string GetString(string key, string defval)
    {
        if (SaveWrapper.IsUseWrapper()) {
            string ret = defval;
            LoadWrapper();
            if (jsonSave.GetField(ref ret, key)) {
                // SetString stores Base64 text in wrapper mode, so reads must decode it.
                return CloudSave_Utils.DecodeBase64(ret);
            }

            return defval;
        } else {
            return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString(key, defval);
        }
    }

    public static bool HasKey(string key)
    {
        if (SaveWrapper.IsUseWrapper()) {
            LoadWrapper();
            if (jsonSave.HasField(key))
                return true;

            return false;
        } else {
            return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(key);
        }
    }


    // SAVE
    public static void Save()
    {
        if (SaveWrapper.IsUseWrapper()) {
            // Writes only when something changed; resetting the timer lets Update start a fresh
            // three-second wait after the next change.
            if (saveChanged) {
                StoreWrapper();
                saveChanged = false;
                saveChangedTime = 0f;
            }
        } else {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
        }
    }


    // SET VALUE
    public static void SetFloat(string key, float val)
    {
        if (SaveWrapper.IsUseWrapper()) {
            LoadWrapper();
            if (jsonSave.HasField(key)) {
                jsonSave.SetField(key, val);
            } else {
                jsonSave.AddField(key, val);
            }

            saveChanged = true;
        } else {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetFloat(key, val);
        }
    }

    public static void SetInt(string key, int val)
    {
        if (SaveWrapper.IsUseWrapper()) {
            LoadWrapper();
            if (jsonSave.HasField(key)) {
                jsonSave.SetField(key, val);
            } else {
                jsonSave.AddField(key, val);
            }

            saveChanged = true;
        } else {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(key, val);
        }
    }

    public static void SetString(string key, string val)
    {
        if (SaveWrapper.IsUseWrapper()) {
            LoadWrapper();
            // Encoding happens only in wrapper mode; the ObscuredPrefs branch below stores the raw
            // value.
            val = CloudSave_Utils.EncodeBase64(val);
            if (jsonSave.HasField(key)) {
                jsonSave.SetField(key, val);
            } else {
                jsonSave.AddField(key, val);
            }

            saveChanged = true;
        } else {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString(key, val);
        }
    }


    // UNITY
    void Start()
    {
        if (SaveWrapper.IsUseWrapper()) {
            // Keeps the component alive across scene loads, so the timed save and the scene-load
            // flush keep running.
            DontDestroyOnLoad(this.gameObject);
        }
    }

    void Update()
    {
        if (SaveWrapper.IsUseWrapper()) {
            if (saveChanged) {
                // Store Timer
                if (saveChangedTime == 0f) {
                    saveChangedTime = Time.time;
                } else {
                    // Save every 3 seconds
                    if ((Time.time - saveChangedTime) > 3.0f) {
                        Save();
                    }
                }
            } else {
                // Clears a timer left over when something other than Update saved the document.
                if (saveChangedTime > 0f) {
                    saveChangedTime = 0f;
                }
            }
        }
    }

    void OnDisable()
    {
        if (SaveWrapper.IsUseWrapper() && saveChanged) {
            // Writes pending changes before the component stops receiving Update calls.
            Save();
        }
    }

    void OnLevelWasLoaded(int level)
    {
        if (SaveWrapper.IsUseWrapper() && saveChanged) {
            Save();
        }
    }


    // WRAPPER
    public static bool IsUseWrapper()
    {
        return Platform.steam;
    }

    protected static void LoadWrapper()
    {
        // The stored document is parsed only once; later calls work on the in-memory object.
        if (jsonSave)
            return;

        string storedSave = String.Empty;
        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(wrapperSaveName)) {
            storedSave = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString(wrapperSaveName);
        }
        // A missing or empty stored string starts a new, empty JSON object.
        if (storedSave.Length > 0) {
            jsonSave = new JSONObject(storedSave);
        } else {
            jsonSave = new JSONObject(JSONObject.Type.OBJECT);
        }
    }

    protected static void StoreWrapper()
    {
        // Nothing has been loaded yet, so there is nothing to write.
        if (!jsonSave)
            return;

        // The whole document is printed and written under one key, then flushed at once.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString(wrapperSaveName, jsonSave.Print());
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
    }
}
