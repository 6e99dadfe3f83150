/*
 * xUnit tests that drive SaveWrapper's static methods and its component messages, then check what
 * reaches ObscuredPrefs. xUnit builds a new instance for each test, so the constructor runs before
 * every test. ObscuredPrefs is static and outlives a single test, so the constructor clears its
 * keys for that reason. Tests default to the Steam platform, and the test that needs the other
 * platform switches it itself.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of SaveWrapper. It derives from SaveWrapper to reset its static state, and each
/// test starts as a fresh run with none of its keys saved.
/// </summary>
public class SaveWrapperTests : SaveWrapper
{
    public SaveWrapperTests()
    {
        // Clearing jsonSave makes the next call read the document again from ObscuredPrefs, as a
        // fresh start would.
        jsonSave = null;
        saveChanged = false;
        saveChangedTime = 0f;
        // Deletes these keys from ObscuredPrefs' in-memory values, which also covers anything
        // loaded from its file, so no earlier test's keys show up.
        foreach (string key in new[] { wrapperSaveName, "score", "speed", "name" }) {
            ObscuredPrefs.DeleteKey(key);
        }
        Platform.steam = true;
    }

    [Fact]
    public void SteamDocumentReadsBackEachKind()
    {
        SetInt("score", 11);
        // Setting score twice checks that the second value replaces the first; the printed
        // document below holds score once, with 12.
        SetInt("score", 12);
        SetFloat("speed", 2.5f);
        SetString("name", "Zoë");

        Assert.Equal(12, GetInt("score"));
        Assert.Equal(2.5f, GetFloat("speed"));
        Assert.Equal("Zoë", GetString("name"));
        // A key that was never set gives back the default passed in, here 7.
        Assert.Equal(7, GetInt("missing", 7));
        // Fields appear in the order they were first set, with the float as 2.5 and the string as
        // the base64 of its UTF-8 text rather than the text itself.
        Assert.Equal("{\"score\":12,\"speed\":2.5,\"name\":\"Wm/Dqw==\"}", jsonSave.Print());
        Assert.True(HasKey("name"));
        DeleteKey("name");
        Assert.False(HasKey("name"));
    }

    [Fact]
    public void SaveStoresTheDocumentOnlyWhenChanged()
    {
        SetInt("score", 12);
        SetString("name", "Zoë");
        Save();
        // Save stores the whole document in ObscuredPrefs as one string under wrapperSaveName.
        Assert.Contains("\"score\":12", ObscuredPrefs.GetString(wrapperSaveName));

        // A restart drops the loaded document.
        jsonSave = null;
        Assert.Equal(12, GetInt("score"));
        Assert.Equal("Zoë", GetString("name"));

        // Overwrites the stored document behind the wrapper; nothing has changed in the wrapper
        // since the last save, so Save leaves the empty string in place.
        ObscuredPrefs.SetString(wrapperSaveName, "");
        Save();
        Assert.Equal("", ObscuredPrefs.GetString(wrapperSaveName));
        jsonSave = null;
        // An empty stored document reads back as one with no keys.
        Assert.False(HasKey("score"));
    }

    [Fact]
    public void OtherPlatformsUseTheirOwnKeys()
    {
        Platform.steam = false;
        SetInt("score", 12);
        Save();

        // Off Steam, each value is stored under its own key and no document key is created.
        Assert.Equal(12, ObscuredPrefs.GetInt("score", 0));
        Assert.Equal(12, GetInt("score"));
        Assert.False(ObscuredPrefs.HasKey(wrapperSaveName));
    }

    [Fact]
    public void ComponentSavesOnTimeAndOnSceneChangeAndQuit()
    {
        GameObject host = new GameObject("save");
        host.AddComponent<SaveWrapper>();
        host.SendMessage("Start");
        Assert.True(host.keptOnLoad);

        SetInt("score", 12);
        // The change is first seen at the 1 s frame, is still unsaved at 4 s, and is stored by 4.5
        // s, so Update saves only after a delay.
        Frame(host, 1f);
        Frame(host, 4f);
        Assert.False(ObscuredPrefs.HasKey(wrapperSaveName));
        Frame(host, 4.5f);
        Assert.Contains("\"score\":12", ObscuredPrefs.GetString(wrapperSaveName));

        SetInt("score", 13);
        // A scene load and a disable each store the document at once, with no frames in between.
        host.SendMessage("OnLevelWasLoaded", 1);
        Assert.Contains("\"score\":13", ObscuredPrefs.GetString(wrapperSaveName));
        SetInt("score", 14);
        host.SendMessage("OnDisable");
        Assert.Contains("\"score\":14", ObscuredPrefs.GetString(wrapperSaveName));

        Platform.steam = false;
        GameObject other = new GameObject("other");
        other.AddComponent<SaveWrapper>();
        other.SendMessage("Start");
        // Off Steam, Start does not keep the host across scene loads.
        Assert.False(other.keptOnLoad);
    }

    static void Frame(GameObject host, float time)
    {
        Time.time = time;
        host.SendMessage("Update");
    }
}
